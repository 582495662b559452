/*
 * Handles the results side of the rummy table page: it gets the page ready when it appears, builds
 * its popups, filters outgoing chat, and turns round-result commands into a winner popup. GROUP
 * and ROUNDSTART create ObjWinnerViewModel and ObjAllPlayersDiscardedCard. RUMMY then adds one
 * entry per player, with that player's cards grouped. WINNERPOINT marks the winner and pushes a
 * WINNERPopUpPage bound to that same view model. SHOWWINNER then opens the rejoin panel on that
 * popup. RUMMY and WINNERPOINT read ObjWinnerViewModel.PlayersWinningList, so a GROUP or
 * ROUNDSTART must come first, or the case throws and only a trace log records it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.RummyGameTable;
using CallaLio.Views.Chat;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using CallaLio.Views.GameTables.SubViews;
using CallaLio.Views.Rummy.SubView;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class RummyGameTableView : ContentPage, IDisposable
    {
        /// <summary>
        /// Pops at most one modal page, ignores any failure from that pop, and then asks the
        /// platform orientation service to switch to landscape.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // When several modals are stacked, only the top one is removed on each appearance.
            if (Application.Current.MainPage.Navigation.ModalStack.Count > 0)
            {
                try
                {
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                }
                catch (Exception)
                {
                }
            }
            // The landscape request is queued on the main thread, so it runs after the current UI
            // work, whether or not a modal was popped.
            Device.BeginInvokeOnMainThread(() =>
            {
                Xamarin.Forms.DependencyService.Get<IOrientationService>().Landscape();
            });
        }
        /// <summary>
        /// Creates the table's popups and routes their commands to All_PopupCommand, and chat to
        /// SendChatToServer. An exception stops the creation of every popup after it and is only
        /// logged. In tourneys ObjgameTableInfoPopup is not assigned here and keeps whatever value
        /// it had.
        /// </summary>
        public void AddPopups()
        {
            try
            {
                // The horizontal padding and TranslationX use BelriToScaleY, and the vertical
                // values use BelriToScaleX.
                ObjChatBox = new ChatBox
                {
                    Padding = new Thickness(App.BelriToScaleY * 170, App.BelriToScaleX * 5, App.BelriToScaleY * 2, App.BelriToScaleX * 5),
                    TranslationY = (App.BelriToScaleX * (-3)),
                    TranslationX = (App.BelriToScaleY * (-20)),
                    HasSystemPadding = false,
                    SystemPaddingSides = Rg.Plugins.Popup.Enums.PaddingSide.Bottom | Rg.Plugins.Popup.Enums.PaddingSide.Top | Rg.Plugins.Popup.Enums.PaddingSide.Left | Rg.Plugins.Popup.Enums.PaddingSide.Right,
                };
                ObjChatBox.ChatCommand += SendChatToServer;

                ObjShowOwnProfileData = new ShowOwnProfileData();
                ObjShowOwnProfileData.PopupCommand += (obj) => All_PopupCommand(obj);

                ObjShowOtherProfileData = new ShowOtherProfileData();
                ObjShowOtherProfileData.PopupCommand += (obj) => All_PopupCommand(obj);
                if (!IsTourney)
                {
                    ObjgameTableInfoPopup = new RummyGameTableInfoPopUp();
                }

                // The exit popup's height is taken from the screen width less 100, with fixed
                // 80-unit side padding.
                ObjTableExitPopup = new TableExitPopup { HeightRequest = App.DisplayScreenWidth - 100, Padding = new Thickness(80, 0, 80, 0), TranslationX = 0, TranslationY = 0 };
                ObjTableExitPopup.PopupCommand += obj => All_PopupCommand(obj);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"RemmyGameTable - AddPopups() {ex.Message} {ex.StackTrace}");
            }
        }
        /// <summary>
        /// cmdArray[0] is a command tag and cmdArray[1] is the message text. CLOSECHAT and a chat
        /// ban both stop the send. The seat-based checks then run in every case, so a toast can
        /// still appear for a close request.
        /// </summary>
        public void SendChatToServer(string[] cmdArray)
        {
            try
            {
                var IsSend = true;
                if (cmdArray[0] == "CLOSECHAT")
                {
                    IsSend = false;
                }
                else if (ModCommon.IsChatBan)
                {
                    CustomToast.ShortMessage("Your chat has been blocked.");
                    IsSend = false;
                }
                // A MySeatNo greater than zero is treated as a seated player. Zero or below counts
                // as an observer, and observers are limited by AllowWatcherChat instead of
                // BlockTableChat.
                if (ObjGameTablesViewModel.MySeatNo > 0)
                {
                    if (ModCommon.BlockTableChat == "Y")
                    {
                        CustomToast.ShortMessage("Your chat has been blocked.");
                        IsSend = false;
                    }
                }
                else if (ModCommon.AllowWatcherChat == "N")
                {
                    CustomToast.ShortMessage("Observer is not allowed to chat.");
                    IsSend = false;
                }
                // Builds the frame CHAT|text|seat!, so "hi" from seat 3 is sent as "CHAT|hi|3!".
                // An array with fewer than two items throws here and is only logged.
                if (IsSend)
                    ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"CHAT|{cmdArray[1]}|{ObjGameTablesViewModel.MySeatNo}!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Error SendChatToServer " + ex.Message);
            }
        }
        public void IsShowTournamentWatcher(bool IsWatcher)
        {
        }
        public void SetDefaultSponserSize(bool Exists)
        {
        }
        /// <summary>
        /// Dispatches on cmd[0]. Each case has its own try/catch, so a malformed command only logs
        /// a tagged message and leaves the other cases' state as it is.
        /// </summary>
        async Task ObjGameTablesViewModel_WINNEROperations(string[] cmd)
        {
            try
            {
                switch (cmd[0])
                {
                    // Field layout: cmd[1] is the seat, cmd[2] the name, cmd[3] the score and
                    // cmd[4] the winning amount. Each entry after that is one comma-separated
                    // group of card IDs.
                    case "RUMMY":
                        try
                        {
                            ObservableCollection<CardViewModel> cardViewModels = new ObservableCollection<CardViewModel>();
                            int groupNumber = 0;
                            for (int i = 0; i < cmd.Length; i++)
                            {
                                if (i > 4) //The First 5 command will be has others information hence valid information contains from 6th position
                                {
                                    // The group number goes up for every entry from index 5, even
                                    // one with no numeric IDs. For cmd[5]="12,13,14" and
                                    // cmd[6]="40", this gives Group1 with three cards and Group2
                                    // with one.
                                    groupNumber++;
                                    var CardsInGroups = cmd[i].Split(',').ToArray();
                                    foreach (var CardFace in CardsInGroups)
                                    {
                                        // Tokens that do not parse as integers are dropped without
                                        // notice, including the empty strings left by trailing or
                                        // doubled commas.
                                        if (int.TryParse(CardFace, out int CardID))
                                        {
                                            string ObjCardname = ModCommon.GetRummyDeckCard(CardID);
                                            cardViewModels.Add(new CardViewModel()
                                            {
                                                Category = "Group" + groupNumber.ToString(),
                                                Title = ObjCardname,
                                            });
                                        }
                                    }
                                }
                            }
                            // GroupBy keeps keys in the order they first appear, so the groups
                            // stay in the order the server sent them.
                            var ObjGroupNumbers = new ObservableCollection<CardsGroupViewModel>(
                            from i in cardViewModels
                            group i by i.Category into g
                            select new CardsGroupViewModel(g.Key, g));

                            foreach (var GroupItem in ObjGroupNumbers)
                            {
                                // Every card except the last in a group gets a -12 right margin so
                                // the cards overlap. The last card gets a uniform 0 margin through
                                // the implicit double-to-Thickness conversion.
                                var LastItemIndex = GroupItem.Count - 1;
                                for (int i = 0; i < GroupItem.Count; i++)
                                {
                                    GroupItem[i].Mar = new Thickness(0, 0, -12, 0);
                                    if (i == LastItemIndex)
                                        GroupItem[i].Mar = 0;
                                }
                            }
                            // The player entry is added only when both the seat and the winning
                            // amount parse. Otherwise the grouped cards are discarded. The score
                            // is kept as the raw string.
                            if (int.TryParse(cmd[1], out int playerSitNo) && double.TryParse(cmd[4], out double winningPoints))
                            {
                                ObjWinnerViewModel.PlayersWinningList.Add(new PlayerWinningInfo()
                                {
                                    PlayerSitNo = playerSitNo,
                                    PlayerName = cmd[2],
                                    Score = cmd[3],
                                    Winning = winningPoints,
                                    Cards = ObjGroupNumbers
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error ObjGameTablesViewModel_WINNEROperations- RUMMY" + ex.Message + ex.StackTrace);
                        }
                        break;
                    // cmd[1] is the winner's amount and cmd[2] is the winner's seat. The winner's
                    // Winning value is overwritten, while losers keep the value set by RUMMY. If
                    // the list is empty, the seat is never parsed and the popup still opens with
                    // no rows.
                    case "WINNERPOINT":
                        try
                        {
                            ObjWinnerViewModel.IsVisibleRejoinPanel = false;
                            ObjWinnerViewModel.HandID = Convert.ToString(ObjGameTablesViewModel.HandNumber);
                            ObjWinnerViewModel.JokerCard = ObjGameTablesViewModel.TableJokerCard;
                            foreach (var item in ObjWinnerViewModel.PlayersWinningList)
                            {
                                // Convert.ToInt32 runs once per item. A non-numeric seat throws on
                                // the first item, before any result is set and before the popup is
                                // created.
                                if (item.PlayerSitNo == Convert.ToInt32(cmd[2]))
                                {
                                    item.Result = "ImgRummyWinner.png";
                                    item.Winning = Convert.ToDouble(cmd[1]);
                                    item.IsResultlblvisible = false;
                                }
                                else
                                {

                                    item.Result = "LOST";
                                    item.IsResultlblvisible = true;
                                }
                            }
                            // The popup shares ObjWinnerViewModel, so later changes such as
                            // IsVisibleRejoinPanel in SHOWWINNER reach it through that same
                            // instance.
                            ObjWINNERPopUp = new WINNERPopUpPage(ObjWinnerViewModel);
                            if (ObjWINNERPopUp != null)
                            {
                                ObjWINNERPopUp.PopupCommand += (obj) => All_PopupCommand(obj);
                                // Waits 500 ms before pushing the animated popup.
                                await Task.Delay(500);
                                await PopupNavigation.Instance.PushAsync(ObjWINNERPopUp, true);
                            }
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error ObjGameTablesViewModel_WINNEROperations- WINNERPOINT" + ex.Message + ex.StackTrace);
                        }
                        break;
                    // Tables with GameID "17" also get an end-of-round message. They read the
                    // rejoin flag from cmd[4] and pass cmd[5] to ShowRejoinPanel. Other tables
                    // read the flag from cmd[3] and pass null. In both branches the text is built
                    // from cmd[1] and cmd[2], so "P1" and "80" give "P1 has won 80 Points".
                    case "SHOWWINNER":
                        try
                        {
                            if (objTable.GameID == "17")
                            {
                                ObjGameTablesViewModel.IsVisiblePopMassage = true;
                                ObjGameTablesViewModel.PopMassage = "This tournament round has ended \n Please join another game from lobby.";

                                if (cmd[4] == "Y" && ObjWinnerViewModel != null)
                                {
                                    ObjWinnerViewModel.IsVisibleRejoinPanel = true;
                                    // The rejoin panel is shown only if an earlier WINNERPOINT
                                    // created ObjWINNERPopUp. Without one, only the view-model
                                    // flag changes.
                                    await Task.Delay(200);
                                    if (ObjWINNERPopUp != null)
                                    {
                                        ObjWINNERPopUp.ShowRejoinPanel(cmd[5], true, cmd[1] + " has won " + cmd[2] + " Points");
                                    }
                                }
                            }
                            else
                            {
                                if (cmd[3] == "Y" && ObjWinnerViewModel != null)
                                {
                                    ObjWinnerViewModel.IsVisibleRejoinPanel = true;
                                    await Task.Delay(200);
                                    if (ObjWINNERPopUp != null)
                                    {
                                        ObjWINNERPopUp.ShowRejoinPanel(null, true, cmd[1] + " has won " + cmd[2] + " Points");
                                    }
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error SHOWWINNER " + ex.Message + ex.StackTrace);
                        }
                        break;
                    // The reset is posted to the main thread and not awaited, so this catch only
                    // covers scheduling errors, not failures inside the lambda.
                    case "ROUNDSTART":
                        try
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Clears any pending drop-on-next-turn state before the new round
                                // starts.
                                RummyCardControl.ObjCardOperations_UpdateCardsOperations(new string[] { "DROPONNEXTTURN", "No" });
                                ObjWinnerViewModel = null;
                                // Replaces both result models with empty lists and a 10-second
                                // countdown. ObjWINNERPopUp is not reset and stays bound to the
                                // previous model.
                                ObjWinnerViewModel = new RummyWinnerViewModel();
                                ObjWinnerViewModel.PlayersWinningList = new ObservableCollection<PlayerWinningInfo>();
                                ObjWinnerViewModel.CountDownTime = 10;
                                ObjAllPlayersDiscardedCard = new RummyWinnerViewModel();
                                ObjAllPlayersDiscardedCard.PlayersWinningList = new ObservableCollection<PlayerWinningInfo>();
                            });
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error ObjGameTablesViewModel_WINNEROperations- ROUNDSTART" + ex.Message + ex.StackTrace);
                        }
                        break;
                    // Unlike ROUNDSTART, this creates each model only when it is null, so entries
                    // already in an existing list are kept.
                    case "GROUP":

                        try
                        {
                            if (ObjWinnerViewModel == null)
                            {
                                ObjWinnerViewModel = new RummyWinnerViewModel();
                                ObjWinnerViewModel.PlayersWinningList = new ObservableCollection<PlayerWinningInfo>();
                                ObjWinnerViewModel.CountDownTime = 10;
                            }

                            if (ObjAllPlayersDiscardedCard == null)
                            {
                                ObjAllPlayersDiscardedCard = new RummyWinnerViewModel();
                                ObjAllPlayersDiscardedCard.PlayersWinningList = new ObservableCollection<PlayerWinningInfo>();
                            }
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error ObjGameTablesViewModel_WINNEROperations- GROUP" + ex.Message + ex.StackTrace);
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ObjGameTablesViewModel_WINNEROperations " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Passes button commands unchanged to the button control.
        /// </summary>
        void ObjGameTablesViewModel_UpdateButtonOperations(string[] obj)
        {
            RummyButtonControl.ObjCardOperations_UpdateButtonOperations(obj);
        }
        /// <summary>
        /// Changes the view's visibility through a one-step animation (rate 1, length 1 ms), so the
        /// change runs on the animation ticker almost at once. Showing is skipped if the view is
        /// already visible, but hiding always runs. The returned task is already complete.
        /// </summary>
        public Task ShowNoInternetView(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    if (!NoInterNetConnectionView.IsVisible)
                    {
                        Animation animation = new Animation((v) => NoInterNetConnectionView.IsVisible = true);
                        NoInterNetConnectionView.Animate("SHOWNoInterNetConnectionView", animation, 1, 1);
                    }
                }
                else
                {
                    Animation animation = new Animation((v) => NoInterNetConnectionView.IsVisible = false);
                    NoInterNetConnectionView.Animate("HIDENoInterNetConnectionView", animation, 1, 1);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowNoInternetView" + ex.Message + ex.StackTrace);
            }
            return Task.CompletedTask;
        }
        Task DrawCommunityCards(int obj, int obj1, int obj2, int obj3, int obj4)
        {
            return Task.CompletedTask;
        }
        Task OpenRITCardAnimation(int obj, int obj1, int obj2, int obj3)
        {
            return Task.CompletedTask;
        }
        Task OpenCardAnimation(int obj, int obj1, int obj2, int obj3)
        {
            return Task.CompletedTask;
        }
        Task SlideUp()
        {
            return Task.CompletedTask;
        }

        void OnSetClearTableActionWithAnimation()
        {
        }
        void OnSetClearTableAction()
        {
        }
        /// <summary>
        /// Sends CLEARDETAILS to player control 0 with "1" for a seated player and "0" for an
        /// observer. If objBaseGameTable is null, nothing is sent.
        /// </summary>
        void OnClearTableAction()
        {
            try
            {
                if (ObjGameTablesViewModel.MySeatNo > 0)
                {
                    objBaseGameTable?.NotifyPlayerControl(0, "CLEARDETAILS", new string[] { "1" });
                }
                else
                {
                    objBaseGameTable?.NotifyPlayerControl(0, "CLEARDETAILS", new string[] { "0" });
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnClearTableAction " + ex.Message + ex.StackTrace);
            }
        }
    }
}
