using CallaLio.ViewModels;
using CallaLio.Views.Lobby;
using CallaLio.Views.LOGIN;
using CallaLio.Models;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio
{
    public partial class App : Application
    {
        #region Screen metrics, set by the phone before the app starts
        public static int DisplayScreenWidth;
        public static int DisplayScreenHeight;
        public static float DSF = 1;
        public static int DPI;
        public static float FontScale = 1;
        public static int BarHeight;
        public static float DisplayScaleX = 1;
        public static float DisplayScaleY = 1;
        public static float DRummyScaleX = 1;
        public static float DRummyScaleY = 1;
        public static double DefaultFontSize8 = 8;
        public static double DefaultFontSize9 = 9;
        public static double DefaultFontSize10 = 10;
        public static double DefaultFontSize11 = 11;
        public static double DefaultFontSize12 = 12;
        public static double DefaultFontSize13 = 13;
        public static double DefaultFontSize14 = 14;
        public static double DefaultFontSize15 = 15;
        public static double DefaultFontSize16 = 16;
        public static double DefaultFontSize17 = 17;
        public static double DefaultFontSize18 = 18;
        public static double DefaultFontSize19 = 19;
        public static double DefaultFontSize20 = 20;
        public static double DefaultFontSize22 = 22;
        public static double DefaultFontSize25 = 25;
        public static double DefaultFontSize30 = 30;
        public static double DefaultFontSize45 = 45;
        #endregion

        public static Color ColorBackgroundPage = Color.FromHex("#0F0F0F");

        public static CultureInfo CustCultureInfo = new CultureInfo("en-IN");

        /// <summary>Scale of the popups of the game tables (the design was made for 1080x1920).</summary>
        public static double BelriToScaleX => DisplayScaleX / DSF;
        public static double BelriToScaleY => DisplayScaleY / DSF;

        /// <summary>The cards of each open game table, for the table tabs.</summary>
        public static ObservableCollection<PlayerCards> PlayerCardsList = new ObservableCollection<PlayerCards>();

        /// <summary>
        /// The player on this phone. It exists from the start with the skin id, since
        /// registration sends it before any login.
        /// </summary>
        public static MainUserViewModel objMainUserViewModel = new MainUserViewModel();

        public App()
        {
            InitializeComponent();
            MainPage = new LoginPage(new MainTabPage());
        }

        /// <summary>The player's name in the lobby header: the lobby opens the profile page.</summary>
        void OnNickname_Tapped(object sender, System.EventArgs e)
        {
            try
            {
                MessagingCenter.Send((App)Current, "SETPROFILEPAGE");
            }
            catch (System.Exception ex)
            {
                CallaLio.UtilityClasses.ModCommon.TraceLog("Error App-OnNickname_Tapped " + ex.Message);
            }
        }

        /// <summary>A size in pixels of the 1080x1920 design, in device-independent units.</summary>
        public static double ConvertHeightPixelsToDp(float pixels)
        {
            return pixels * DisplayScaleY / DSF;
        }

        public static int ConvertHeightPixelsToDp(int pixels)
        {
            return (int)(pixels * DisplayScaleY / DSF);
        }

        public static double ConvertWidthPixelsToDp(float pixels)
        {
            return pixels * DisplayScaleX / DSF;
        }

        public static int ConvertWidthPixelsToDp(int pixels)
        {
            return (int)(pixels * DisplayScaleX / DSF);
        }
    }
}
