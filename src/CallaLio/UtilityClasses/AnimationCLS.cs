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
        public static double RowHeight12PX => App.ConvertHeightPixelsToDp(12f);
        public static double RowHeight40PX => App.ConvertHeightPixelsToDp(40f);
        public static double RowHeight70PX => App.ConvertHeightPixelsToDp(70f);
        public static double Radiobtn1Width => App.ConvertWidthPixelsToDp(40f);
        public static double Radiobtn1Height => App.ConvertHeightPixelsToDp(40f);
        public static double TUserIconWidth => App.ConvertWidthPixelsToDp(40f);
        public static double TUserIconHeight => App.ConvertHeightPixelsToDp(40f);
        public static double CommonIconWidth => App.ConvertWidthPixelsToDp(50f);
        public static double CommonIconHeight => App.ConvertHeightPixelsToDp(50f);
        public static double RArrowWidth => App.ConvertWidthPixelsToDp(30f);
        public static double RArrowHeight => App.ConvertHeightPixelsToDp(30f);
    }
}
