using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>
    /// A list cell that shows a ripple when touched; here a plain ViewCell.
    /// </summary>
    public class RippleViewCell : ViewCell
    {
    }
}
