using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>
    /// A list row drawn by the platform's own cell (no selection highlight on the phone).
    /// </summary>
    public class NativeViewCell : ViewCell
    {
    }
}
