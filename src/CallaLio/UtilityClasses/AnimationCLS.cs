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
        public static GridLength PopupHederHeight = new GridLength(50);
        public static GridLength RowHeight12PX = new GridLength(App.ConvertHeightPixelsToDp(12f));
        public static GridLength RowHeight300PX = new GridLength(App.ConvertHeightPixelsToDp(300f));
        public static double PopupClosebtnHeight = 25, PopupClosebtnWidth = 25;
        public static double BtnBlankHeight = 50, BtnBlankWidth = 150;
        public static double BtnMinMaxHeight = 40, BtnMinMaxWidth = 80;
        public static double CardHeight = App.ConvertHeightPixelsToDp(94f), CardWidth = App.ConvertWidthPixelsToDp(64f);

        /// <summary>
        /// A design height H (pixels of the 1080x1920 design) on this screen: [0] the height in
        /// device units, and, when isContainFontSize, [1] a font size that fits it.
        /// </summary>
        public static double[] GetSizeDependingOnScreenResolution(double H, bool isContainFontSize)
        {
            double height = App.ConvertHeightPixelsToDp((float)H);
            return isContainFontSize ? new[] { height, height * 0.45 } : new[] { height };
        }
    }
}
