using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>
    /// A list cell drawn by the phone without selection highlight; here a plain ViewCell.
    /// </summary>
    public class NativeViewCell : ViewCell
    {
    }
}
