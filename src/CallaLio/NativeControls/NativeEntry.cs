using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>An Entry whose look the phone's renderer draws; the flags pick the look.</summary>
    public class NativeEntry : Entry
    {
        public bool IsPlayerEntry { get; set; }
        public bool IsShowBGC { get; set; }
        public bool IsBorderless { get; set; }
    }
}
