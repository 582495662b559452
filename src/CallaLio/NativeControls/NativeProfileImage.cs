using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>A player's picture; the phone's renderer clips it round.</summary>
    public class NativeProfileImage : Image
    {
    }
}
