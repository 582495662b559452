using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>An Editor whose look the phone's renderer draws; IsShowBGChat picks the chat box look.</summary>
    public class NativeEditor : Editor
    {
        public bool IsShowBGChat { get; set; }
    }
}
