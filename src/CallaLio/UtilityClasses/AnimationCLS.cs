using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// Screen-scaled sizes, shared images and animations of the app's pages.
    /// </summary>
    public static class AnimationCLS
    {
        public static ImageSource HomeLobbyBG = ImageSource.FromFile("HomeLobbyBG.png");
        public static ImageSource Icon_PopupBackground = ImageSource.FromFile("popup_background.png");
        public static ImageSource Icon_PopupHeader = ImageSource.FromFile("popup_header.png");
        public static ImageSource Icon_PopupFooter = ImageSource.FromFile("popup_footer.png");
        public static ImageSource Icon_PopupPageClose = ImageSource.FromFile("popup_close.png");
        public static ImageSource IconCircle_PopupPageClose = ImageSource.FromFile("popup_close_circle.png");
    }
}
