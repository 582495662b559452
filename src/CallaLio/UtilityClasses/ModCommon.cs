using CallaLio.Models;
using CallaLio.Views.Lobby;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// Shared state and helpers of the app: server addresses, the open tables, the lobby mode
    /// flags and the trace log.
    /// </summary>
    public static class ModCommon
    {
        /// <summary>The web server; the start and the tests point it at this machine.</summary>
        public static string BaseURL = "https://www.callalio.example";
        public static string UpdateURL => BaseURL + "/APP";
        public static string IOSDownloadLink => BaseURL + "/APP/ios";
        public static string CurrentVersion = "1.0";
        public static string CurrentDevice = Device.RuntimePlatform == Device.iOS ? "iOS" : "ANDROID";
        public static string MyIPAddress = "";
        public static string IP_ADDRESS = "";
        public static string MYLATITUDE = "";
        public static string MYLONGITUDE = "";
        public static int IsCheck = 0;
        public static bool IsPlayMoneyUser = false;
        public static bool IsPractice = false;
        public static bool IsCash = false;
        public static bool IsGameTableOpen = false;
        public static bool IsGarbageCollectorCall = false;
        public static bool isCheckedLocationPermission = false;
        public static int MaxTableOpenCount = 4;
        /// <summary>Whether the player's level asks for the seat check at verify tables (set at login).</summary>
        public static bool IS_LEVEL_HIGHER_FROM_REQUIRED = false;
        public static string CLnoInternetConnectionError = "No internet connection!";
        public static ObjInvokeGameTable ImplemultiTable;
        /// <summary>The open game tables, keyed by table id.</summary>
        public static Dictionary<string, object> ActiveGameList = new Dictionary<string, object>();
        /// <summary>"Y": a top-up larger than the balance tops up the whole balance instead of being refused.</summary>
        public static string allowBelowMinRealodCredit = "";

        /// <summary>The card face set the tables draw: CARDDECK ("facecards1".."facecards4").</summary>
        public static string FaceCardName = "facecards1";

        /// <summary>Takes the chosen card deck (SettingsImplementationChanges.CARDDECK) into FaceCardName.</summary>
        public static void SetFaceCard()
        {
            FaceCardName = string.IsNullOrEmpty(SettingsImplementationChanges.CARDDECK) ? "facecards1" : SettingsImplementationChanges.CARDDECK;
        }

        /// <summary>A number shortened with K, M or B: 1250 → "1.25K", 980 → "980".</summary>
        public static string ToKMB(double num)
        {
            if (Math.Abs(num) >= 1000000000)
                return (num / 1000000000).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "B";
            if (Math.Abs(num) >= 1000000)
                return (num / 1000000).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "M";
            if (Math.Abs(num) >= 1000)
                return (num / 1000).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "K";
            return num.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>ToKMB of a number given as text; text that is no number ("5/10") is returned as it is.</summary>
        public static string ToValidKMB(string value)
        {
            double num;
            if (double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out num))
                return ToKMB(num);
            return value;
        }

        public static bool IsIOSApproved = false;
        /// <summary>
        /// Drops the subscriptions to the messages the app sends with App as sender, so that no
        /// page of a logged-out player still answers them.
        /// </summary>
        public static void UnsubscribeMessage()
        {
            try
            {
                var field = typeof(MessagingCenter).GetField("_subscriptions", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                var subscriptions = field?.GetValue(MessagingCenter.Instance) as System.Collections.IDictionary;
                if (subscriptions == null)
                    return;
                var keys = subscriptions.Keys.Cast<object>().Where(k => (k as Tuple<string, Type, Type>)?.Item2 == typeof(App)).ToList();
                foreach (var key in keys)
                    subscriptions.Remove(key);
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-UnsubscribeMessage " + ex.Message);
            }
        }

        public static bool IsChatBan = false;
        public static string BlockTableChat = "N";
        public static string AllowWatcherChat = "Y";

        /// <summary>
        /// The image of rummy card n: "{deck}_{n}.png", the deck being the CARDDECK setting or
        /// "facecards1" (with no "_", since the table reads n back by splitting on it).
        /// </summary>
        public static string GetRummyDeckCard(int cardNo)
        {
            string deck = SettingsImplementationChanges.CARDDECK;
            deck = string.IsNullOrEmpty(deck) ? "facecards1" : deck.Replace("_", "");
            return deck + "_" + cardNo + ".png";
        }

        /// <summary>The game server of the rummy tournament tables (Take Seat); the start and the tests point it at this machine.</summary>
        public static string TourneyGameIP = "203.0.113.48";
        /// <summary>The game server of the quick-join tournament tables; the start and the tests point it at this machine.</summary>
        public static string QuickJoinGameIP = "203.0.113.10";
        public static int TourneyGamePort = 9598;
        /// <summary>The player's running rummy tournaments, for the quick-join popup.</summary>
        public static ObservableCollection<RunningTourneyItem> RummyRunningTourneyList = new ObservableCollection<RunningTourneyItem>();
        /// <summary>The player's running poker tournaments, for the quick-join popup.</summary>
        public static ObservableCollection<RunningTourneyItem> RunningTourneyList = new ObservableCollection<RunningTourneyItem>();

        public static void TraceLog(string message)
        {
            Console.WriteLine("[log] " + message);
        }

        public static void ConsoleWriteLine(object message)
        {
            Console.WriteLine(message);
        }

        public static void GetMyIPAddress()
        {
            try
            {
                var address = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? IPAddress.Loopback;
                MyIPAddress = IP_ADDRESS = address.ToString();
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-GetMyIPAddress " + ex.Message);
            }
        }

        /// <summary>
        /// GetRandomFileName gives 12 characters including one period. Removing the period leaves
        /// 11 letters and digits, e.g. "abcdefgh.ijk" becomes "abcdefghijk".
        /// </summary>
        public static string GetRandomString()
        {
            string path = Path.GetRandomFileName();
            path = path.Replace(".", ""); // Remove period.
            return path;
        }

        /// <summary>Whether the phone is on the internet, as its connectivity service reports.</summary>
        public static Task<bool> IsConnected()
        {
            try
            {
                return Task.FromResult(Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet);
            }
            catch (Exception)
            {
                return Task.FromResult(true);
            }
        }

        /// <summary>Covers the screen with a loading popup while a table opens; ClosePopupPage removes it.</summary>
        public static async Task ShowGamePageLoading()
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new Views.CommanPages.GamePageLoadingPopup());
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-ShowGamePageLoading " + ex.Message);
            }
        }

        public static async Task ClosePopupPage()
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAllAsync();
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-ClosePopupPage " + ex.Message);
            }
        }
    }
}
