/*
 * A popup that lists running tournaments, lets the user tick entries by tapping them, and joins
 * the ticked ones. The constructor starts loading the rummy list, and OnAppearing awaits that load
 * before binding the list. The list shown depends on GameId, which is taken from the last ticked
 * rummy entry. The join button works out GameId the same way. A "17" sends each ticked rummy
 * tournament to the multi-table control as a table, while any other value checks the ticked ids
 * from RunningTourneyList against the open-table limit and then requests each one. Leaving the
 * page clears RunningTourneyList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CallaLio.UtilityClasses.AnimationCLS;
using CallaLio.UtilityClasses;
using Constraint = Xamarin.Forms.Constraint;
using CallaLio.Models;

namespace CallaLio.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoPopupTournament : PopupPage
    {
        public bool IsPageOpen;
        ViewModels.CommanPages.CommonPagesViewModel vm = new ViewModels.CommanPages.CommonPagesViewModel();
        /// <summary>
        /// Overwritten by BindRunningTourneyList and OnBtnJoinClick with the GameID of the last
        /// ticked rummy entry; when nothing is ticked, it keeps its earlier value, which starts as
        /// null.
        /// </summary>
        public string GameId;
        Task RummyTourneyListLoad;
        public AutoPopupTournament()
        {
            // The rummy list is requested before the view is built. OnAppearing awaits it before
            // BindRunningTourneyList reads it from ModCommon.
            RummyTourneyListLoad = vm.GetRummyTourneyList();
            InitializeComponent();
        }

        /// <summary>
        /// Exceptions from the awaited load or from binding are caught here, because an async void
        /// method has no caller to pass them to.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                await RummyTourneyListLoad;
                BindRunningTourneyList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-OnAppearing " + ex.Message.ToString());
            }
           
        }

        public void BindRunningTourneyList()
        {
            try
            {
                // Only the last ticked row counts, since the loop overwrites GameId on each pass.
                // With ticked rows whose GameIDs are "17" then "5", GameId ends as "5" and the
                // general running list is shown.
                var tournametnGame = ModCommon.RummyRunningTourneyList.Where(m => m.IsTourneyChecked == true).Select(m => new { m.GameID, m.TournamentId, m.TournamentName }).ToList();
                    foreach (var row in tournametnGame)
                    {
                        GameId = row.GameID;
                    }
                    if (GameId == "17")
                    {
                        ActiveTourneyList.ItemsSource = ModCommon.RummyRunningTourneyList;
                    }
                    else
                    {
                        ActiveTourneyList.ItemsSource = ModCommon.RunningTourneyList;
                    }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-BindRunningTourneyList " + ex.Message.ToString());
            }
            
        }

        /// <summary>
        /// The item is dynamic, so this toggle works on any bound row type that has
        /// IsTourneyChecked and TournamentCheckBoxImage. A row without them throws at runtime, and
        /// the catch below logs it.
        /// </summary>
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item != null)
                {
                    dynamic item = e.Item;
                    // The flag and the image name are flipped together so the row's tick icon
                    // matches its checked state.
                    if (item.IsTourneyChecked == true)
                    {
                        item.IsTourneyChecked = false;
                        item.TournamentCheckBoxImage = "Tourney_TickOff";
                    }
                    else
                    {
                        item.IsTourneyChecked = true;
                        item.TournamentCheckBoxImage = "Tourney_TickOn";
                    }

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-Handle_ItemTapped " + ex.Message.ToString());
            }
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }
        void OnBtnCancelClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        /// <summary>
        /// Handles the join button by choosing one of two join paths from the ticked rummy rows.
        /// </summary>
        async void OnBtnJoinClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Convert.ToInt32 throws on a TableID that isn't numeric, so one bad row stops the
                // whole join, and the outer catch logs the error.
                var tournametnGame = ModCommon.RummyRunningTourneyList
                    .Where(m => m.IsTourneyChecked)
                    .Select(m => new CreateRummyTable
                    {
                        TournamentId = m.TournamentId,
                        TableName = m.TournamentName,
                        GameID = m.GameID,
                        TableID = Convert.ToInt32(m.TableID),
                    }).ToList();
                foreach (var row in tournametnGame)
                {
                    GameId = row.GameID;
                }
                // Only a "17" taken from the ticked rummy rows sends the join down the rummy path.
                // Otherwise the ticked ids are read again from the general running list.
                if (GameId == "17")
                {
                    await ProcessTournamentsAsync(tournametnGame);
                }
                else
                {
                    var tournamentIds = ModCommon.RunningTourneyList.Where(m => m.IsTourneyChecked == true).Select(m => m.TournamentId).ToList();
                    // An empty selection shows a toast instead of calling ProcessTourneyIdsAsync,
                    // so the table-limit check is never reached with zero ids.
                    if (tournamentIds.Count > 0)
                    {
                        await ProcessTourneyIdsAsync(tournamentIds);
                    }
                    else
                    {
                        CustomToast.ShortMessage("Please select tournament to join!");
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Error in HandleTournamentsAsync: {ex.Message}\n{ex.StackTrace}");
            }
        }

        /// <summary>
        /// The parameter is dynamic, so Count and the item properties are resolved at runtime. A
        /// null or empty list gets the same toast as an empty selection on the other path.
        /// </summary>
        private async Task ProcessTournamentsAsync(dynamic RummyTournaments)
        {
            try
            {
                // Ensure RummyTournaments is a valid collection
                if (RummyTournaments == null || RummyTournaments.Count == 0)
                {
                    CustomToast.ShortMessage("Please select tournament to join!");
                    return;
                }

                foreach (var item in RummyTournaments)
                {
                    // Each table is built with 6 maximum players, money type "R", and the IP and
                    // port taken from ModCommon. TableName is also used as TournamentName.
                    var Rummy = new CreateRummyTable()
                    {
                        TournamentId = item.TournamentId,
                        TableName = item.TableName,
                        GameID = item.GameID,
                        TableID = Convert.ToInt32(item.TableID),
                        MaxPlayers = 6F,
                        GameIP = ModCommon.QuickJoinGameIP,
                        GamePort = ModCommon.TourneyGamePort,
                        MoneyType = "R",
                        TournamentName = item.TableName
                    };
                    // Call ClosePopup before NotifyMultiGameTableControl
                    ClosePopup();
                    ModCommon.ImplemultiTable.NotifyMultiGameTableControl(Rummy);
                    // The table message is sent once for each tournament, so ticking three
                    // tournaments sends it three times.
                    MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Error in ProcessTournamentsAsync: {ex.Message}\n{ex.StackTrace}");
            }
        }

        /// <summary>
        /// Nothing is closed or requested when the limit check fails. The limit is checked first,
        /// against the number of ids about to be joined.
        /// </summary>
        private async Task ProcessTourneyIdsAsync(IEnumerable<string> tourneyIds)
        {
            // Check table limit
            if (!SetOpenTableLimit(tourneyIds.Count()))
            {
                CustomToast.LongMessage($"You can play {ModCommon.MaxTableOpenCount} tables at a time!");
                return;
            }
            
            // Close popup before navigation
            ClosePopup();

            // Send loading message and process tournaments
            MessagingCenter.Send((App)Application.Current, "AddGameLoadingPage");

            // GetRunningTourneyData is called once for each id, in the order given.
            foreach (var tid in tourneyIds)
            {
                vm.GetRunningTourneyData(tid);
            }

            // Handle navigation

            if (Navigation.ModalStack.Count > 0)
                await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Returns whether the currently active games plus tableCount fit within MaxTableOpenCount.
        /// </summary>
        public bool SetOpenTableLimit(int tableCount)
        {
            try
            {
                // The check uses >, so a join that brings the open count up to the limit itself is
                // let through. With a limit of 4 and 2 games active, joining 2 is allowed and 3 is
                // refused.
                if ((ModCommon.ActiveGameList.Count + tableCount) > ModCommon.MaxTableOpenCount)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("GameTable - SetTableLimit {0} {1}", ex.Message, ex.StackTrace));
            }
            // When counting throws, the error is logged and the join is allowed, not blocked.
            return true;
        }

        /// <summary>
        /// Removes the page only if it is still on the popup stack, so a call made after the popup
        /// has already gone does nothing.
        /// </summary>
        public async void ClosePopup()
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Error AutoPopupTournament ClosePopup: {ex.Message}\n{ex.StackTrace}");
            }
        }  

        /// <summary>
        /// Clears the shared RunningTourneyList, so a later open of this popup starts with that
        /// list empty. RummyRunningTourneyList is left as it is. Exceptions here are swallowed
        /// without logging.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                ModCommon.RunningTourneyList.Clear();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
