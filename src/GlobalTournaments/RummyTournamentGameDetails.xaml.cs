/*
 * Shows a rummy tournament's details page as a modal with four tabs, and works out the
 * tournament's action state for the lobby. The constructor builds a RummyTournamentViewModel from
 * the dynamic tournament object and copies its id, status, joined flag, name and fee onto the view
 * model. It then opens the Details tab and derives the state. Every tab handler routes through
 * SetTab, which swaps image opacities, shows one grid and asks the view model to load that tab's
 * list by vm.TourID. TournamentStatus writes its result into the shared
 * App.objMainUserViewModel.TournamentState, and the invite handler sends a broadcast through that
 * same shared object's socket client.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Diagnostics;
using CallaLio.ViewModels.Tournament;
using CallaLio.UtilityClasses;

namespace CallaLio.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RummyTournamentGameDetails : ContentPage
    {
        /// <summary>
        /// The view model is both the BindingContext and the source of the tournament id and status
        /// that SetTab and TournamentStatus read.
        /// </summary>
        RummyTournamentViewModel vm;
        RummyUnRegTournament ObjRummyUnregTournament;
        RummyRegTournament ObjRummyRegTournament;
        bool IsTapped;
        /// <summary>
        /// Keeps the dynamic tournament object passed to the constructor.
        /// </summary>
        dynamic RummyTourneyUpdatedData;
        /// <summary>
        /// The tournament arrives as dynamic, so each member read below is resolved at run time. A
        /// missing member throws a runtime binder exception instead of failing at compile time.
        /// </summary>
        public RummyTournamentGameDetails(dynamic objTournament)
        {
            InitializeComponent();
            BindingContext = vm = new RummyTournamentViewModel(objTournament);

            // These assignments must run before SetTab and TournamentStatus. SetTab loads lists by
            // vm.TourID, and TournamentStatus branches on vm.Status and vm.PlayerStatus.
            vm.TourID = objTournament.TournamentId;
            vm.Status = objTournament.Status;
            vm.PlayerStatus = objTournament.Joined;
            vm.TournamentName = objTournament.TournamentName;
            vm.entryFee = objTournament.EntryFee;
            RummyTourneyUpdatedData = objTournament;
            SetTab("Details");
            TournamentStatus();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Pops the top page of the modal stack; any exception is only written to the trace
                // log.
                Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {

                ModCommon.TraceLog("Error Tournament-OnBtnClosePopup " + ex.Message);
            }
        }

        private void OnDetailsTab(object sender, EventArgs args)
        {
            try
            {
                SetTab("Details");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-OnDetailsTab " + ex.Message);
            }
        }

        private void OnEntriesTab(object sender, EventArgs args)
        {
            try
            {
                // The Entries tab maps to the Structure header.
                SetTab("Structure");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-OnEntriesTab " + ex.Message);
            }
        }

        private void OnTableTab(object sender, EventArgs args)
        {
            try
            {
                // The Table tab maps to the Players header.
                SetTab("Players");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-OnTableTab " + ex.Message);
            }
        }

        private void OnBlindTab(object sender, EventArgs args)
        {
            try
            {
                // The Blind tab maps to the Prizes header.
                SetTab("Prizes");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-OnBlindTab " + ex.Message);
            }
        }

        /// <summary>
        /// Holds the name of the tab SetTab last selected; it starts as Details to match the
        /// constructor's first call.
        /// </summary>
        string ActiveTab = "Details";
        /// <summary>
        /// Header must be exactly Details, Structure, Players or Prizes, compared case-sensitively;
        /// any other value changes nothing. Each tab has a pair of images: the one ending in 1 gets
        /// full opacity on the selected tab, and the plain one gets it on the others. So switching
        /// to Structure sets ImgRummyEntries1 to 1 and ImgRummyEntries to 0, while the other three
        /// pairs go the opposite way.
        /// </summary>
        private void SetTab(string Header)
        {
            try
            {
                if (Header == "Details")
                {
                    ImgRummyDetails1.Opacity = 1;
                    ImgRummyDetails.Opacity = 0;
                    ImgRummyEntries1.Opacity = 0;
                    ImgRummyEntries.Opacity = 1;
                    ImgRummyTable1.Opacity = 0;
                    ImgRummyTable.Opacity = 1;
                    ImgRummyRewards.Opacity = 1;
                    ImgRummyRewards1.Opacity = 0;

                    // Each branch leaves exactly one of the four grids visible.
                    RummyDetailsGrid.IsVisible = true;
                    RummyStructureGrid.IsVisible = false;
                    RummyPlayersGrid.IsVisible = false;
                    RummyPrizesGrid.IsVisible = false;
                    ActiveTab = "Details";
                    Task.Delay(100);
                    // The tab's data is reloaded every time the tab is chosen, including the first
                    // Details load from the constructor.
                    vm.GetRummyDetailsList(vm.TourID);
                }
                else if (Header == "Structure")
                {
                    ImgRummyEntries1.Opacity = 1;
                    ImgRummyEntries.Opacity = 0;
                    ImgRummyDetails1.Opacity = 0;
                    ImgRummyDetails.Opacity = 1;
                    ImgRummyTable1.Opacity = 0;
                    ImgRummyTable.Opacity = 1;
                    ImgRummyRewards.Opacity = 1;
                    ImgRummyRewards1.Opacity = 0;

                    RummyDetailsGrid.IsVisible = false;
                    RummyStructureGrid.IsVisible = true;
                    RummyPlayersGrid.IsVisible = false;
                    RummyPrizesGrid.IsVisible = false;
                    ActiveTab = "Structure";
                    Task.Delay(100);
                    vm.GetRummyStructureList(vm.TourID);
                }
                else if (Header == "Players")
                {
                    ImgRummyTable1.Opacity = 1;
                    ImgRummyTable.Opacity = 0;
                    ImgRummyEntries1.Opacity = 0;
                    ImgRummyEntries.Opacity = 1;
                    ImgRummyDetails.Opacity = 1;
                    ImgRummyDetails1.Opacity = 0;
                    ImgRummyRewards.Opacity = 1;
                    ImgRummyRewards1.Opacity = 0;

                    RummyDetailsGrid.IsVisible = false;
                    RummyStructureGrid.IsVisible = false;
                    RummyPlayersGrid.IsVisible = true;
                    RummyPrizesGrid.IsVisible = false;
                    ActiveTab = "Players";
                    Task.Delay(100);
                    vm.GetRummyPlayersList(vm.TourID);
                }
                else if (Header == "Prizes")
                {
                    ImgRummyRewards.Opacity = 0;
                    ImgRummyRewards1.Opacity = 1;
                    ImgRummyTable1.Opacity = 0;
                    ImgRummyTable.Opacity = 1;
                    ImgRummyDetails1.Opacity = 0;
                    ImgRummyDetails.Opacity = 1;
                    ImgRummyEntries1.Opacity = 0;
                    ImgRummyEntries.Opacity = 1;

                    RummyDetailsGrid.IsVisible = false;
                    RummyStructureGrid.IsVisible = false;
                    RummyPlayersGrid.IsVisible = false;
                    RummyPrizesGrid.IsVisible = true;
                    ActiveTab = "Prizes";
                    Task.Delay(100);
                    vm.GetRummyPrizesList(vm.TourID);
                }
            }
            catch (Exception Ex)
            {
                CallaLio.UtilityClasses.ModCommon.TraceLog("Error Tournament-BindDataToListView " + Ex.Message);
            }
        }
        /// <summary>
        /// Maps vm.Status and vm.PlayerStatus to a label in
        /// App.objMainUserViewModel.TournamentState, checking the statuses NotStart, Complete and
        /// Cancel first. Status is compared ignoring case, while PlayerStatus must equal "1" or "0"
        /// exactly. This method only ever disables the observe button and never re-enables it, so
        /// the button keeps its earlier state in every branch that does not touch it.
        /// </summary>
        public void TournamentStatus()
        {
            if (string.Equals(vm.Status, "NotStart", StringComparison.OrdinalIgnoreCase))
            {
                RummyObserveTableButton.IsEnabled = false;
                RummyObserveTableButton.Opacity = 0.7;
                App.objMainUserViewModel.TournamentState = "Announced";
            }          
            else if (string.Equals(vm.Status, "Complete", StringComparison.OrdinalIgnoreCase))
            {

                
                RummyObserveTableButton.IsEnabled = false;
                RummyObserveTableButton.Opacity = 0.7;
                App.objMainUserViewModel.TournamentState = "Completed";
            }
            else if (string.Equals(vm.Status, "Cancel", StringComparison.OrdinalIgnoreCase))
            {
                
                RummyObserveTableButton.IsEnabled = false;
                RummyObserveTableButton.Opacity = 0.7;
                App.objMainUserViewModel.TournamentState = "Cancelled";
            }
            else
            {
                // A joined player in RegEnd or Scheduled gets Take Seat and the method returns at
                // once. As a result, those statuses reach Regn.Closed only for players who have
                // not joined.
                if (string.Equals(vm.PlayerStatus, "1"))
                {
                    if (string.Equals(vm.Status, "RegEnd", StringComparison.OrdinalIgnoreCase) || string.Equals(vm.Status, "Scheduled", StringComparison.OrdinalIgnoreCase))
                    {
                        App.objMainUserViewModel.TournamentState = "Take Seat";
                        return;
                    }                   
                }
                if (string.Equals(vm.PlayerStatus, "1") && string.Equals(vm.Status, "Run", StringComparison.OrdinalIgnoreCase))
                {
                    App.objMainUserViewModel.TournamentState = "Take Seat";
                }              
                else if (string.Equals(vm.PlayerStatus, "1"))
                {
                   
                    // Any other status for a joined player, such as RegStart or SeatFull, yields
                    // Unregister, because this branch is checked before the status-only branches
                    // below.
                    App.objMainUserViewModel.TournamentState = "Unregister";
                }
                else if (string.Equals(vm.PlayerStatus, "0") && string.Equals(vm.Status, "Run", StringComparison.OrdinalIgnoreCase))
                {
                    
                    RummyObserveTableButton.IsEnabled = false;
                    RummyObserveTableButton.Opacity = 0.7;
                    App.objMainUserViewModel.TournamentState = "Running";
                }
                else if (string.Equals(vm.Status, "SeatFull", StringComparison.OrdinalIgnoreCase))
                {
                    
                    // Reached when PlayerStatus is not "1" and the pair is not "0" with Run; for
                    // example, PlayerStatus "0" with Status SeatFull.
                    RummyObserveTableButton.IsEnabled = false;
                    RummyObserveTableButton.Opacity = 0.7;
                    App.objMainUserViewModel.TournamentState = "Seat Full";
                }
                else if (string.Equals(vm.Status, "RegStart", StringComparison.OrdinalIgnoreCase))
                {
                    App.objMainUserViewModel.TournamentState = "Register";

                }
                else if (string.Equals(vm.Status, "RegEnd", StringComparison.OrdinalIgnoreCase) || string.Equals(vm.Status, "Scheduled", StringComparison.OrdinalIgnoreCase))
                {
                   
                    RummyObserveTableButton.IsEnabled = false;
                    RummyObserveTableButton.Opacity = 0.7;
                    // Example: PlayerStatus "0" with Status "scheduled" matches here ignoring
                    // case, disables the button and sets Regn.Closed. A status that matches no
                    // branch leaves TournamentState at its previous value.
                    App.objMainUserViewModel.TournamentState = "Regn.Closed";
                }
            }



        }

        private void OnBtnInviteFriends(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Sends one tab-separated line made of the command name, the skin id and the
                // message text, ending in a newline. The message text joins the user's email, the
                // fixed Sit & Go label and the tournament name with | characters. For a tournament
                // named Daily, the text ends in "invites you to join| Sit & Go |Daily".
                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("BROADCASTINVITATION\t{0}\t{1}\n",
                App.objMainUserViewModel.SkinID, App.objMainUserViewModel.UserEmail + " invites you to join| Sit & Go |" + vm.TournamentName));
            }
            catch (Exception ex)
            {
                // Logs the stack trace along with the message, unlike the other handlers on this
                // page.
                ModCommon.TraceLog(string.Format("Error TourneyGameLobby-OnBtnInviteFriends {0} {1}", ex.Message, ex.StackTrace));
            }
        }
    }
}
