/*
 * Shows a tournament registration popup. When the popup appears, it displays TourName and fetches
 * the player's registration status for TourID from the "GetRegAllowedStatus" API into
 * playerRegStatus. Confirming uses that stored status to decide whether to send a REGISTERPLAYER
 * command and a CREDITINFO request over the main user's socket client. The close, cancel, back and
 * successful confirm paths all raise TournyRegisterCommand before the popup goes away. TourID and
 * TourName must be set before the page appears, because OnAppearing reads them.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentAlert : PopupPage
    {
        /// <summary>
        /// Filled by GetTournamentRegStatus. It stays null if the API call or deserialization
        /// throws, and then the confirm button does nothing.
        /// </summary>
        private TourRegData playerRegStatus;
        public int TourID;
        public string RegistrationStatus;
        public string TourName;
        public bool IsPageOpen;
        public event RegisterCommandDelegate TournyRegisterCommand;
        public TournamentAlert()
        {
            InitializeComponent();
        }
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                lblTourneyName.Text = TourName;
                // OnAppearing is async void, so the popup is already visible while this runs. A
                // confirm tap before it finishes finds playerRegStatus null and is ignored.
                await GetTournamentRegStatus(TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error " + "TournamentAlert-OnAppearing " + ex.Message);
            }
        }

        private  async Task GetTournamentRegStatus(int tourid)
        {
            try
            {
                TourneyLobbyFilter _tourneyLobbyFilter = new TourneyLobbyFilter()
                {
                    TourId = tourid.ToString(),
                    UserId = App.objMainUserViewModel.UserId
                };
                // The filter sends the tournament id as text with the signed-in user's id. Any
                // exception from the call or the JSON parsing is only logged.
                var resMessage = await WebServiceCall.GetDataFromAPI("GetRegAllowedStatus", _tourneyLobbyFilter);

                playerRegStatus = JsonConvert.DeserializeObject<TourRegData>(resMessage);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error " + "TournamentAlert-GetTournamentRegStatus " + ex.Message);
            }

        }
        /// <summary>
        /// Notifies the opener before closing. ClosePopup is not awaited here, but it logs its own
        /// exceptions.
        /// </summary>
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (TournyRegisterCommand != null)
                    TournyRegisterCommand();
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error " + "TournamentAlert-OnBtnClosePopup " + ex.Message);
            }
        }
        private async void OnConfirmButtonClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (playerRegStatus != null)
                {
                    if (playerRegStatus.REGALWD == "Y")
                    {
                        string Command = string.Empty;
                        // A MinLimit of 0 builds the command ending in O. A value such as 10
                        // reaches the second branch and ends in RM. A negative value matches
                        // neither branch, so Command stays empty and nothing is sent.
                        if (Convert.ToDouble(playerRegStatus.MinLimit) == 0)
                        {
                            Command = string.Format("REGISTERPLAYER\t{0}\t{1}\tFREEROLLTICKET\tR\tOS-AM-AN-TR-PC\tO\n", TourID, App.objMainUserViewModel.UserEmail);
                        }
                        else if (Convert.ToDouble(playerRegStatus.MinLimit) >= 0)
                        {
                            Command = string.Format("REGISTERPLAYER\t{0}\t{1}\tFREEROLLTICKET\tR\tOS-AM-AN-TR-PC\tRM\n", TourID, App.objMainUserViewModel.UserEmail);
                        }

                        // Sending, notifying and closing happen only when a command was built and
                        // the socket client exposes SendCommand. Otherwise the popup stays open.
                        if (!string.IsNullOrWhiteSpace(Command) && App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(Command);

                            // The format string has no placeholders, so this sends the literal
                            // CREDITINFO line right after the registration command.
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n", new object[0]));

                            if (TournyRegisterCommand != null)
                                TournyRegisterCommand();
                            await ClosePopup();

                        }
                    }
                    else
                    {
                        // Any REGALWD value other than "Y" is reported with this message.
                        CustomToast.ShortMessage("You are already Registered for this tournament");
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error " + "TournamentAlert-OnConfirmButtonnClick " + ex.Message + ex.StackTrace);
            }
        }

        void OnCancelButtonnClick()
        {
            try
            {
                if (TournyRegisterCommand != null)
                    TournyRegisterCommand();
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error " + "TournamentAlert-OnCancelButtonnClick " + ex.Message + ex.StackTrace);
            }
        }
        public async Task ClosePopup()
        {
            try
            {
                // Pops whatever popup is on top of the global stack. The count check avoids
                // calling PopAsync on an empty stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync();
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error " + "TournamentAlert-ClosePopup " + ex.Message + ex.StackTrace);
            }
        }
        protected override bool OnBackButtonPressed ()
        {
            if (TournyRegisterCommand != null)
                TournyRegisterCommand();
            // Raises the event, then returns false, leaving the back press to the default handling
            // instead of calling ClosePopup.
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared every time the popup leaves the screen, whichever path closed it.
            IsPageOpen = false;
        }
        
    }
}
