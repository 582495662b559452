/*
 * Shows a popup that withdraws the player from a rummy tournament whose id, name and fee come from
 * a dynamic object passed to the constructor. On confirm it sends a tab-separated unregister
 * command and a credit query over the app-wide socket client, raises TournyRegisterCommand and
 * closes the popup. After a short wait it fetches the lobby list and sets the app-wide
 * TournamentState from whether the player still shows as joined. Close and cancel only pop the
 * popup, and the back button raises the event before default handling.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RummyUnRegTournament : Rg.Plugins.Popup.Pages.PopupPage
    {
        public string TourID { get; set; }
        public event RegisterCommandDelegate TournyRegisterCommand;
        public string EntryFree { get; set; }
        public bool PlayerStatus { get; set; }
        public List<RummyTournamentList> RummyTourneyStatus { get; set; }
        public bool IsPageOpen = false;
        public RummyUnRegTournament(object tempObj)
        {
            InitializeComponent();
            try
            {
                // The members are bound at runtime, so a missing member throws into the empty
                // catch, and any field assigned before it keeps its value.
                this.TourID = ((dynamic)tempObj).TournamentId;
                lblTourName.Text = ((dynamic)tempObj).TournamentName;
                this.EntryFree = ((dynamic)tempObj).EntryFee;
            }
            catch (Exception)
            {
               
            }
           
        }
        void OnBtnClosePopup(System.Object sender, System.EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }
        async void OnConfirm(System.Object sender, System.EventArgs args)
        {
            try
            {
                // With no SendCommand, nothing is sent and the popup stays open, but the lobby
                // refresh below still runs.
                if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    string CashType = "Cash";
                    string AllowOnType = "Withdraw";
                    // Builds nine tab-separated fields ending in a newline, with an empty fourth
                    // field, e.g. TourID "T1" gives "UNREGISTERPLAYERRUMMY\tT1\t..." then skin id,
                    // email and so on.
                    string socketRegisterCmd = string.Format("UNREGISTERPLAYERRUMMY\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\n", this.TourID, App.objMainUserViewModel.SkinID, App.objMainUserViewModel.UserEmail, "", CashType, EntryFree, ModCommon.IP_ADDRESS, "123456789", AllowOnType);
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(socketRegisterCmd);
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                    TournyRegisterCommand?.Invoke();
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        // Popping only when the stack is non-empty avoids PopAsync on an empty
                        // popup stack.
                        await PopupNavigation.Instance.PopAsync();
                    }

                }
                // The lobby fetch starts at least 500 ms after the commands were handed to the
                // socket client.
                await Task.Delay(500);
                await GetRummyTourneyList();
                TournamentStatus();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-OnConfirmButtonnClick " + ex.Message.ToString());
            }
        }


        public async Task GetRummyTourneyList()
        {
            try
            {
                RummyTourneyModel user = new RummyTourneyModel();
                user.TourneyType = "A";
                user.SkinID = App.objMainUserViewModel.SkinID;
                user.NickName = App.objMainUserViewModel.UserEmail;
                // Sends tourney type "A", the skin id and the user email as NickName, and gets
                // back the lobby JSON as a string.
                string RUMMYTournament = await WebServiceCall.GetDataFromAPI("GetTourneyLobbyData", user);
                if (!string.IsNullOrEmpty(RUMMYTournament))
                {
                    RummyTourneyStatus = JsonConvert.DeserializeObject<List<RummyTournamentList>>(RUMMYTournament);
                    // True only when an entry has this TourID and Joined exactly "1". An empty
                    // response or an exception leaves PlayerStatus at its previous value, which
                    // defaults to false.
                    PlayerStatus = RummyTourneyStatus.Any(i => i.TournamentId == TourID && i.Joined == "1");
                }
                else
                {
                    ModCommon.TraceLog("Warning: API returned empty result data.");

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error in GetRummyTourneyList: " + ex.ToString());
            }
        }

        // Hide or Open Register Button global
        public void TournamentStatus()
        {
            // Joined maps to "Unregister", and anything else maps to "Register".
            if (PlayerStatus == true)
            {
                App.objMainUserViewModel.TournamentState = "Unregister";
            }
            else
            {
                App.objMainUserViewModel.TournamentState = "Register";
            }
        }

        async void OnCancel(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync();
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-OnCancelButtonnClick " + ex.Message.ToString());
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // The event is raised on back press even though no command is sent.
            TournyRegisterCommand?.Invoke();
            // Returning false lets the platform carry out its normal back handling.
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // IsPageOpen is cleared whenever the page leaves the screen, by any path.
            IsPageOpen = false;
        }
    }
}
