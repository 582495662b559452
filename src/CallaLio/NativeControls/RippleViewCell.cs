using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>
    /// A list cell that shows the platform's ripple when tapped.
    /// </summary>
    public class RippleViewCell : ViewCell
    {
    }
}
