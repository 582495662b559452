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
        public static ImageSource newrowbg = ImageSource.FromFile("newrowbg.png");
        #region Sizes of the settings, profile and career screens (device-independent units)
        public static double PopupHederHeight = 45;
        public static double PopupClosebtnWidth = 30;
        public static double PopupClosebtnHeight = 30;
        public static double BtnBlankWidth = 120;
        public static double BtnBlankHeight = 40;
        public static double ImgLogoWidth = 150;
        public static double ImgLogoHeight = 60;
        public static double CommonIconWidth = 30;
        public static double CommonIconHeight = 30;
        public static double RowHeight150PX = 50;
        public static double RowHeight200PX = 67;
        public static double Radiobtn1Width = 25;
        public static double Radiobtn1Height = 25;
        public static double SoundbtnWidth = 30;
        public static double SoundbtnHeight = 30;
        public static double TheameHeaderRowHeight = 30;
        public static double TheameTableSECRowHeight = 130;
        public static double TheameFacecardSECRowHeight = 130;
        public static double TheameBackcardSECRowHeight = 130;
        public static double TheameBlankRowSpacing = 5;
        public static double TheameSpacingRowHeight = 10;
        public static double TheameTableRowHeight = 90;
        public static double TheameFacecardRowHeight = 90;
        public static double TheameBackcardRowHeight = 90;
        public static double CareerRepoRowHeight = 40;
        public static double CashierHeaderRowHeight = 50;
        #endregion

        /// <summary>
        /// Plays one of the game's sounds by its id (ENDTURN, CARDSHUFF, ...); the phone stand-in
        /// has no speaker, so the sound is only logged.
        /// </summary>
        public static void PlayGameSoundEffect(string soundId)
        {
            ModCommon.ConsoleWriteLine("[sound] " + soundId);
        }
    }
}
