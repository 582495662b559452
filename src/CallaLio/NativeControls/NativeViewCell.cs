using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>A list cell whose selection highlight the phone's renderer turns off.</summary>
    public class NativeViewCell : ViewCell
    {
    }
}
