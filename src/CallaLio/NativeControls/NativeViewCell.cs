using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>
    /// A list cell drawn by the platform's own cell.
    /// </summary>
    public class NativeViewCell : ViewCell
    {
    }
}
