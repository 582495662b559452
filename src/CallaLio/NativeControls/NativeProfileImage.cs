using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>
    /// A player's profile picture.
    /// </summary>
    public class NativeProfileImage : Image
    {
    }
}
