using CallaLio.Views.Lobby;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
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
        public static string UpdateURL = BaseURL + "/APP";
        public static string IOSDownloadLink = BaseURL + "/APP/ios";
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
        public static string CLnoInternetConnectionError = "No internet connection!";
        public static ObjInvokeGameTable ImplemultiTable;
        /// <summary>The open game tables, keyed by table id.</summary>
        public static Dictionary<string, object> ActiveGameList = new Dictionary<string, object>();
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
