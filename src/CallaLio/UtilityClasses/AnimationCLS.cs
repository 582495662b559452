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
        public static double RowHeight90PX => App.ConvertHeightPixelsToDp(90f);
        public static double Height500PX => App.ConvertHeightPixelsToDp(500f);
        public static double PopupHederHeight => App.ConvertHeightPixelsToDp(110f);
        public static double PopupClosebtnWidth => App.ConvertWidthPixelsToDp(70f);
        public static double PopupClosebtnHeight => App.ConvertHeightPixelsToDp(70f);
        public static double BtnBlankWidth => App.ConvertWidthPixelsToDp(250f);
        public static double BtnBlankHeight => App.ConvertHeightPixelsToDp(90f);
        public static double BtnWidth200 => App.ConvertWidthPixelsToDp(200f);
        public static double BtnHeight80 => App.ConvertHeightPixelsToDp(80f);
        public static double BtnWidth500 => App.ConvertWidthPixelsToDp(500f);
        public static double BtnHeight110 => App.ConvertHeightPixelsToDp(110f);
        public static double TourneyBtnWidth232 => App.ConvertWidthPixelsToDp(232f);
        public static double TourneyBtnHeight70 => App.ConvertHeightPixelsToDp(70f);
        public static double TourneyCHkBOXWidth => App.ConvertWidthPixelsToDp(50f);
        public static double TourneyCHkBOXHeight => App.ConvertHeightPixelsToDp(50f);
        public static double GameTypeIconWidth => App.ConvertWidthPixelsToDp(60f);
        public static double GameTypeIconHeight => App.ConvertHeightPixelsToDp(60f);
        public static double IconSortWidth => App.ConvertWidthPixelsToDp(30f);
        public static double IconSortHeight => App.ConvertHeightPixelsToDp(30f);
        public static ImageSource Tourneyrowbg = ImageSource.FromFile("Tourneyrowbg.png");
        public static ImageSource Image_SNG = ImageSource.FromFile("Image_SNG.png");
        public static ImageSource Image_LateReg = ImageSource.FromFile("Image_LateReg.png");
        public static ImageSource Image_Private = ImageSource.FromFile("Image_Private.png");
        public static ImageSource Image_Turbo = ImageSource.FromFile("Image_Turbo.png");
        public static ImageSource Image_Fast = ImageSource.FromFile("Image_Fast.png");
        public static ImageSource Image_Reentry = ImageSource.FromFile("Image_Reentry.png");
        public static ImageSource Image_Bounty = ImageSource.FromFile("Image_Bounty.png");
        public static ImageSource Image_DoubleUp = ImageSource.FromFile("Image_DoubleUp.png");
        public static ImageSource Image_Cup = ImageSource.FromFile("Image_Cup.png");
        public static ImageSource Image_User = ImageSource.FromFile("Image_User.png");
        public static ImageSource Image_User1 = ImageSource.FromFile("Image_User1.png");
        public static ImageSource Image_Clock = ImageSource.FromFile("Image_Clock.png");
        public static ImageSource Image_TourneyR = ImageSource.FromFile("Image_TourneyR.png");
        public static ImageSource Image_TourneyA = ImageSource.FromFile("Image_TourneyA.png");
    }
}
