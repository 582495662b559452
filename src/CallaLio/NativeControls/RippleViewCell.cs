using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>A list row that shows a ripple when touched on the phone.</summary>
    public class RippleViewCell : ViewCell
    {
    }
}
