using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>
    /// A label drawn by the platform's own text view.
    /// </summary>
    public class NativeLabel : Label
    {
    }
}
