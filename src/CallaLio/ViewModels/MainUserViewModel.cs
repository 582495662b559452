/*
 * Holds the logged-in player's session. Login calls the PlayerLogin web method and copies the
 * result into this object's properties and into ModCommon's global flags, then opens the lobby
 * socket. Commands from that socket go to LobbyCommandReceived: CREDITINFO updates the chip
 * balances and ADMINMESSAGE raises DisplayAdminMessages. Other view models read UserId and write
 * the balances through App.objMainUserViewModel. SendLogout tells the server the player is
 * leaving, and CloseSocketConnection releases the socket.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CallaLio.ViewModels
{
    /// <summary>
    /// Signature for DisplayAdminMessages handlers; each gets the text that follows ADMINMESSAGE in
    /// a lobby command.
    /// </summary>
    public delegate void AdminMessageDelegate(string message);

    /// <summary>
    /// The player on this phone: the login, the balances and the lobby socket.
    /// </summary>
    public class MainUserViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Sent as SkinId in the login request and as the last value of the lobby LOGIN command. It
        /// starts at 1.
        /// </summary>
        public int SkinID { get; set; } = 1;
        public long UserId { get; set; }
        public string Password { get; set; }
        public bool IsEmailVerified { get; set; }
        public bool IsAllowRedeemvipChips { get; set; }
        public bool IsRummyActive { get; set; }
        public bool IsTourney { get; set; }
        public bool IsSitNGO { get; set; }
        public bool IsRummmyTournament { get; set; }
        public bool isBackBtnVisible { get; set; }
        /// <summary>
        /// The single lobby connection. ConnectLobbySocket replaces it, and CloseSocketConnection
        /// detaches and clears it, so it is null before login and after closing.
        /// </summary>
        public AsyncSocketClient objAsyncSocketClient { get; set; }
        public event AdminMessageDelegate DisplayAdminMessages;

        string _UserEmail;
        public string UserEmail
        {
            get => _UserEmail;
            set => SetProperty(ref _UserEmail, value);
        }

        double _PlayerChip;
        public double PlayerChip
        {
            get => _PlayerChip;
            set
            {
                // Raises the PlayerChipDisplay change only when SetProperty reports that the
                // balance changed. Bound text then follows updates from login, CREDITINFO or
                // GetProfile.
                if (SetProperty(ref _PlayerChip, value))
                    OnPropertyChanged(nameof(PlayerChipDisplay));
            }
        }

        /// <summary>
        /// Invariant culture keeps "." as the separator. It shows at most two decimals and none for
        /// a whole number: 10 gives "10", 12.5 gives "12.5" and 3.456 gives "3.46".
        /// </summary>
        public string PlayerChipDisplay => PlayerChip.ToString("0.##", CultureInfo.InvariantCulture);

        double _PlayerPlayChip;
        public double PlayerPlayChip
        {
            get => _PlayerPlayChip;
            set => SetProperty(ref _PlayerPlayChip, value);
        }

        string _ProfileImageSource;
        /// <summary>The player's picture: an avatar name or a web address.</summary>
        public string ProfileImageSource
        {
            get => _ProfileImageSource;
            set => SetProperty(ref _ProfileImageSource, value);
        }

        /// <summary>The entry fee a tournament table shows when the table gives none.</summary>
        public string HeaderEntryFee { get; set; }

        string _TournamentState;
        /// <summary>The state of the open rummy tournament, shown on its status button (Register, Unregister, Take Seat, ...).</summary>
        public string TournamentState
        {
            get => _TournamentState;
            set => SetProperty(ref _TournamentState, value);
        }

        /// <summary>The tournament row last opened from the tourney lobby.</summary>
        public object TourListData { get; set; }
        /// <summary>The tournament the player is unregistering from.</summary>
        public object TourInfo { get; set; }

        double _PlayerTourneyChips;
        public double PlayerTourneyChips
        {
            get => _PlayerTourneyChips;
            set => SetProperty(ref _PlayerTourneyChips, value);
        }

        int _VIPChips;
        public int VIPChips
        {
            get => _VIPChips;
            set => SetProperty(ref _VIPChips, value);
        }

        /// <summary>
        /// Logs the player in and connects the lobby socket. Returns "1", or the server's refusal.
        /// </summary>
        public async Task<string> Login(string userName, string password)
        {
            var request = new LoginDetails { SkinId = SkinID, UserName = userName, UserPassword = password, Source = ModCommon.CurrentDevice, IP = ModCommon.MyIPAddress };
            string reply = await WebServiceCall.GetDataFromAPI("PlayerLogin", request);
            // A null reply returns the no-internet error string in place of a status.
            if (reply == null)
                return ModCommon.CLnoInternetConnectionError;
            var result = JsonConvert.DeserializeObject<LoginResult>(reply);
            // Any status other than "1" returns before any property is set, so a refused login
            // leaves the earlier values in place.
            if (result.Status != "1")
                return result.Status;
            UserId = result.UserId;
            // The id goes to the application's property store and the token to the settings
            // plugin; a missing token is stored as the EmptyString constant.
            Application.Current.Properties[Constant.StoragePath.PLAYERID] = UserId;
            Plugin.Settings.CrossSettings.Current.AddOrUpdateValue(Constant.StoragePath.PlayerToken, result.PlayerToken ?? Constant.StoragePath.EmptyString);
            UserEmail = result.UserEmail;
            Password = password;
            PlayerChip = result.PlayerChip;
            PlayerPlayChip = result.PlayerPlayChip;
            VIPChips = result.VIPChips;
            IsEmailVerified = result.IsEmailVerified;
            ModCommon.IsPlayMoneyUser = result.IsPlayMoneyUser;
            ModCommon.IS_LEVEL_HIGHER_FROM_REQUIRED = result.IS_LEVEL_HIGHER_FROM_REQUIRED;
            // Runs after UserEmail and UserId are set because the LOGIN line sent on connect is
            // built from them. IPAddress.Parse accepts only a numeric address, so any other
            // LobbyIP text throws out of Login.
            ConnectLobbySocket(result.LobbyIP, result.LobbyPort);
            return result.Status;
        }

        void ConnectLobbySocket(string ip, int port)
        {
            // Dropping the old client first means a second login never leaves two sockets feeding
            // LobbyCommandReceived.
            CloseSocketConnection();
            objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(ip), port, false);
            // The handler is attached before the first command is sent, so no command that arrives
            // after sending finds it unsubscribed.
            objAsyncSocketClient.OnCommandReceived += LobbyCommandReceived;
            // Example: UserEmail "p", UserId 42 and SkinID 1 give "LOGIN\tp\t42\t1\n".
            objAsyncSocketClient.SendCommand.Execute(string.Format("LOGIN\t{0}\t{1}\t{2}\n", UserEmail, UserId, SkinID));
            objAsyncSocketClient.SendCommand.Execute("CREDITINFO\n");
        }

        /// <summary>
        /// A lobby command: its name, then tab-separated values.
        /// </summary>
        void LobbyCommandReceived(string command)
        {
            try
            {
                // Example: "CREDITINFO\t150.5\t1000" sets PlayerChip to 150.5 and PlayerPlayChip
                // to 1000. Command names other than the two below are ignored.
                string[] values = command.Split('\t');
                switch (values[0])
                {
                    case "CREDITINFO":
                        // A missing field or a number that will not parse throws into the catch.
                        // If only values[2] is bad, PlayerChip has already changed.
                        PlayerChip = Convert.ToDouble(values[1], CultureInfo.InvariantCulture);
                        PlayerPlayChip = Convert.ToDouble(values[2], CultureInfo.InvariantCulture);
                        break;
                    case "ADMINMESSAGE":
                        // The null-conditional call does nothing when no handler is subscribed.
                        DisplayAdminMessages?.Invoke(values[1]);
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel-LobbyCommandReceived " + ex.Message);
            }
        }

        public bool IsDirectLogin { get; set; }

        /// <summary>
        /// Tells the server the player leaves (web Logout); the server then drops the lobby socket.
        /// </summary>
        public async Task SendLogout()
        {
            try
            {
                // Errors are logged, never thrown. objAsyncSocketClient is not touched here; only
                // CloseSocketConnection releases it.
                await WebServiceCall.GetDataFromAPI("Logout", new UserRequest { UserId = UserId });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel-SendLogout " + ex.Message);
            }
        }

        public void CloseSocketConnection()
        {
            if (objAsyncSocketClient != null)
            {
                // Unsubscribing before Close keeps late commands from reaching this view model.
                // Setting the field to null makes a second call do nothing.
                objAsyncSocketClient.OnCommandReceived -= LobbyCommandReceived;
                objAsyncSocketClient.Close();
                objAsyncSocketClient = null;
            }
        }
    }
}
