/*
 * Shows a tournament's name, type and entry fee in a popup, and lets the player register for it.
 * On confirm it sends a tab-separated registration command and a credit-info request over the
 * app's socket client, raises TournyRegisterCommand and closes the popup. Half a second later it
 * reloads the tournament lobby list from the web API, checks whether this player has joined the
 * tournament, and writes "Register" or "Unregister" to the shared main user view model. The close
 * and cancel handlers pop the popup only when the popup stack is not empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Lobby;
using CallaLio.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using CallaLio.LanguageHelpers;

namespace CallaLio.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RummyRegTournament : PopupPage
    {
        public bool IsPageOpen;
        public event RegisterCommandDelegate TournyRegisterCommand;
        public String TourID { get; set; }
        public String EntryFree { get; set; }
        public bool PlayerStatus { get; set; }
        public List<RummyTournamentList> RummyTourneyStatus { get; set; }

        public RummyRegTournament(object objTournament)
        {
            InitializeComponent();

            // The argument is read through dynamic, so these members are looked up at run time,
            // and an object without them throws here. TourID and EntryFree keep the raw values for
            // the registration message.
            TourID = ((dynamic)objTournament).TournamentId;
            EntryFree = ((dynamic)objTournament).EntryFee;
            lblTourName.Text = ((dynamic)objTournament).TournamentName;

            // Only the exact string "Guaranteed Buy-In" shows "Real Cash"; any other value, null
            // included, shows "Free Roll".
            if (((dynamic)objTournament).BuyInType == "Guaranteed Buy-In")
            { lblTourType.Text = "Real Cash"; }
            else 
                 lblTourType.Text = "Free Roll";

            // This is a string comparison, so a fee of "0" takes the else branch and shows "Entry
            // Fee : 0". The balance label is hidden only for the exact value "0.00".
            if (((dynamic)objTournament).EntryFee == "0.00")
            {
                lblTourEntryFee.Text = "FREE";
                lblAvlBalance.IsVisible = false;
            }
            else
            {
                lblTourEntryFee.Text = "Entry Fee : " + ((dynamic)objTournament).EntryFee;
                lblAvlBalance.IsVisible = true;
            }


        }

        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
            }
        }
        async void OnConfirm(object sender, EventArgs args)
        {
            try
            {
                // If SendCommand is null, nothing is sent and the popup stays open, but the delay
                // and list refresh below still run.
                if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    String strGameType = "Cash";
                    String Status = "Join";
                    // Nine fields joined by tabs and ended with a newline, with the fifth to last
                    // field left empty. For example, TourID "15" and fee "10.00" give
                    // "REGISTERPLAYERRUMMY\t15\t…\t\tCash\t10.00\t…\tJoin\n".
                    String strMessage = String.Format("REGISTERPLAYERRUMMY\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\n", TourID, App.objMainUserViewModel.SkinID, App.objMainUserViewModel.UserEmail, "", strGameType, EntryFree, ModCommon.IP_ADDRESS, "123456789", Status);
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(strMessage);
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(String.Format("CREDITINFO\n"));
                   
                        // Subscribers are notified before the popup is popped, and ?. skips the
                        // call when there are none.
                        TournyRegisterCommand?.Invoke();
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAsync();
                    }
                }
                await Task.Delay(500);
                await GetRummyTourneyList();
                TournamentStatus();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-OnConfirmButtonnClick " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Queries lobby data for tourney type "A" for this skin and user. An empty reply or any
        /// exception is only logged, so RummyTourneyStatus and PlayerStatus keep their earlier
        /// values.
        /// </summary>
        public async Task GetRummyTourneyList()
        {
          
            try
            {
                var objRummyTourneyListCLS = new RummyTourneyModel
                {
                    TourneyType = "A",
                    SkinID = App.objMainUserViewModel.SkinID,
                    NickName = App.objMainUserViewModel.UserEmail
                };
               
                String data = await WebServiceCall.GetDataFromAPI("GetTourneyLobbyData", objRummyTourneyListCLS);

                if (!string.IsNullOrEmpty(data))
                {
                    RummyTourneyStatus = JsonConvert.DeserializeObject<List<RummyTournamentList>>(data);
                    // This is true only when a row has this TourID and Joined is the string "1".
                    // If the JSON deserializes to null, Any throws and the catch below logs it.
                    PlayerStatus = RummyTourneyStatus.Any(item => item.TournamentId == TourID && item.Joined == "1");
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

        /// <summary>
        /// PlayerStatus may be stale if the last refresh failed, so the shared state then reflects
        /// an earlier result.
        /// </summary>
        public void TournamentStatus()
        {
            if(PlayerStatus == true)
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
            TournyRegisterCommand?.Invoke();
            // Returning false lets the default back handling go ahead after subscribers have been
            // notified.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This is the only place in the class that assigns IsPageOpen.
            IsPageOpen = false;

        }
    }
}
