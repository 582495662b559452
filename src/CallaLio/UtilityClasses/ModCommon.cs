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
        /// <summary>Whether the player's level asks for the seat check at verify tables (set at login).</summary>
        public static bool IS_LEVEL_HIGHER_FROM_REQUIRED = false;
        public static string CLnoInternetConnectionError = "No internet connection!";
        public static ObjInvokeGameTable ImplemultiTable;
        /// <summary>The open game tables, keyed by table id.</summary>
        public static Dictionary<string, object> ActiveGameList = new Dictionary<string, object>();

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

        /// <summary>Whether the phone is on the internet; off a phone (no connectivity service) true.</summary>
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
                var cover = new Rg.Plugins.Popup.Pages.PopupPage
                {
                    CloseWhenBackgroundIsClicked = false,
                    Content = new ActivityIndicator { IsRunning = true, Color = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center }
                };
                await PopupNavigation.Instance.PushAsync(cover);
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
