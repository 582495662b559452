/*
 * Handles seat taps on the rummy table and connects view-model events to this page's handlers.
 * PlayersServerActions has to run before any server-driven update can reach the page, because it
 * subscribes the handlers and gives every player control the shared base table object. A seat tap
 * follows one of two paths, chosen by the seat state held in the view model (SeatNoForReserve and
 * MySeatNo). An unseated player sends a reservation request to the server, and a seated player
 * opens a profile popup instead. Exceptions are written to the trace log and are not shown to the
 * user.
 */
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.RummyGameTable;
using CallaLio.Views.GameTables;
using CallaLio.Views.GameTables.SubViews;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class RummyGameTableView : ContentPage, IDisposable
    {
        #region Methods


        #region Notify Following Action: By TableManager to SeatReserved, open, other Player replace

        /// <summary>
        /// Passes on only the action type. The args array is ignored, and the base table always
        /// receives seat 0 and a one-element array holding an empty string.
        /// </summary>
        private async void OnSetAllPlayerAction(string ActionType, string[] args)
        {
            try
            {
                // The null-conditional operator skips the call if the base table object has not
                // been assigned yet.
                objBaseGameTable?.NotifyPlayerControl(0, ActionType, new string[] { "" });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable -  OnSetAllPlayerAction " + ex.Message + ex.StackTrace);
            }
        }

        #endregion


        #region SERVER ACTIONS: PLAYERS CARD SET, TABLE SET, CLOSE TABLE


        private async void PlayerControl_OnSeatHereClicked(string ActionType, int SeatNo)
        {
            try
            {
                // While a reservation is pending, every tap falls through with no toast and no
                // server message.
                if (ObjGameTablesViewModel.SeatNoForReserve <= 0)//means not reserved any seat.
                {
                    // A negative MySeatNo leads to the reservation path. A value of zero goes to
                    // the else branch, which requires MySeatNo > 0, so outside a tourney it only
                    // shows the "already on table" toast.
                    if (ObjGameTablesViewModel.MySeatNo < 0)//means not seated.
                    {
                        if (ActionType == "SEATONTABLE")
                        {
                            // Real chips are used when MoneyType is "R", and play chips otherwise.
                            // For example, a balance of 500 against a Minlimit of "1000" gives the
                            // "Not enough Chips." toast.
                            var _playerCash = ObjGameTablesViewModel.MoneyType == "R" ? App.objMainUserViewModel.PlayerChip : App.objMainUserViewModel.PlayerPlayChip;
                            if (_playerCash >= Convert.ToDouble(ObjGameTablesViewModel.Minlimit))
                            {
                                // At a tourney table the reservation path sends nothing and shows
                                // no message.
                                if (!IsTourney)
                                {
                                    try
                                    {
                                        // Both seat fields are set before the request is sent.
                                        // This makes a second tap before the server replies hit
                                        // the outer guard and do nothing.
                                        ObjGameTablesViewModel.SeatNoForReserve = SeatNo;
                                        ObjGameTablesViewModel.PrevSeatNoForReserve = SeatNo;
                                        // Fields are joined by "|" and the command ends with "!";
                                        // the same layout is used for TAKECREDIT below.
                                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("SEATRESERVEDREQ|{0}|{1}|{2}!", App.objMainUserViewModel.UserEmail, SeatNo, ObjGameTablesViewModel.TableID));
                                        // objTable is read through dynamic, so GameID is resolved
                                        // at runtime. A missing member throws and is caught by the
                                        // inner handler.
                                        if (((dynamic)objTable).GameID == "12")
                                        {
                                            // Requests credit equal to the table's Maxlimit for
                                            // the seat just reserved.
                                            ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("TAKECREDIT|{0}|{1}|{2}!", ObjGameTablesViewModel.TableID, SeatNo, ObjGameTablesViewModel.Maxlimit));
                                        }
                                        MessagingCenter.Send((App)Application.Current, "ChangeAutoReloadSetting");
                                    }
                                    catch (Exception ex)
                                    {
                                        // If sending fails, the reservation fields keep their new
                                        // values, so later taps are still blocked by the outer
                                        // guard.
                                        ModCommon.TraceLog(string.Format("ERROR CMD CUSTOMCREDIT : {0} STACK STRACE : {1} ", ex.Message, ex.StackTrace));
                                    }
                                }
                            }
                            else
                            {
                                CustomToast.ShortMessage("Not enough Chips.");
                            }
                        }
                    }
                    else
                    {
                        if (ObjGameTablesViewModel.MySeatNo > 0 && ActionType == "EMOJIBOX")//means seated.
                        {
                            // The tapped seat's player: one's own profile, or the other player's.
                            var player = GetPlayerComponent(SeatNo);
                            // The popup objects are reused fields. Their data is overwritten on
                            // every tap, even when the popup is already open.
                            if (SeatNo == ObjGameTablesViewModel.MySeatNo)
                            {
                                ObjShowOwnProfileData.PlayerName = player.PlayerName;
                                ObjShowOwnProfileData.PlayerID = (long)player.PlayerId;
                                ObjShowOwnProfileData.objEmoji = SeatNo;
                                // IsPageOpen stops the same popup instance from being pushed onto
                                // the popup stack twice.
                                if (!ObjShowOwnProfileData.IsPageOpen)
                                {
                                    ObjShowOwnProfileData.IsPageOpen = true;
                                    await PopupNavigation.Instance.PushAsync(ObjShowOwnProfileData);
                                }
                            }
                            else
                            {
                                // The other-player popup also gets the seat number and the profile
                                // image URL, which the own-profile popup does not receive.
                                ObjShowOtherProfileData.PlayerName = player.PlayerName;
                                ObjShowOtherProfileData.PlayerID = (long)player.PlayerId;
                                ObjShowOtherProfileData.SeatNo = SeatNo;
                                ObjShowOtherProfileData.objEmoji = SeatNo;
                                ObjShowOtherProfileData.ProfileURL = player.PlayerImageURL;
                                if (!ObjShowOtherProfileData.IsPageOpen)
                                {
                                    ObjShowOtherProfileData.IsPageOpen = true;
                                    await PopupNavigation.Instance.PushAsync(ObjShowOtherProfileData);
                                }
                            }
                        }
                        else if (!IsTourney)
                        {
                            // In a tourney, a tap by a seated player that is not an emoji-box
                            // action does nothing.
                            CustomToast.ShortMessage("You are already on table");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerControl_OnSeatHereClicked " + ex.Message + ex.StackTrace);
            }
        }


        #endregion

        /// <summary>
        /// Handlers are attached with +=, so each extra call adds another subscription and the
        /// handler runs once per subscription.
        /// </summary>
        private async void PlayersServerActions()
        {
            try
            {

                // All ten controls share the same base table object, whatever MaxPlayers is.
                Player1.SetBaseTableEvent(objBaseGameTable);
                Player2.SetBaseTableEvent(objBaseGameTable);
                Player3.SetBaseTableEvent(objBaseGameTable);
                Player4.SetBaseTableEvent(objBaseGameTable);
                Player5.SetBaseTableEvent(objBaseGameTable);
                Player6.SetBaseTableEvent(objBaseGameTable);
                Player7.SetBaseTableEvent(objBaseGameTable);
                Player8.SetBaseTableEvent(objBaseGameTable);
                Player9.SetBaseTableEvent(objBaseGameTable);
                Player10.SetBaseTableEvent(objBaseGameTable);
                // The events are raised by the view model, for example when server messages about
                // reservations, chips, rounds or table clearing are handled, and each one is
                // routed to a handler on this page.
                ObjGameTablesViewModel.ReserveAction += new Action<string[], string>(OnReserveAction);
                ObjGameTablesViewModel.OpenPlayerSeatControlAction += new Action(OnOpenPlayerSeatControlAction1);
                ObjGameTablesViewModel.MarkReserveAction += new Action<string[]>(OnMarkReserveTableAction1);
                ObjGameTablesViewModel.SetReserveUnReserveAction += new Action<int, bool>(OnSetReserveUnReserveAction1);
                ObjGameTablesViewModel.SetPlayerCardsAnimationAction += new Action<string[]>(OnSetPlayerCardsAnimationAction1);
                ObjGameTablesViewModel.SetPlayerChipsAction += new Action<int, double>(OnSetPlayerChipsAction1);
                ObjGameTablesViewModel.SetPlayerSeatControlAction += new Action(OnSetPlayerSeatControlAction1);
                ObjGameTablesViewModel.SetClearTableAction += new Action(OnClearTableAction);
                ObjGameTablesViewModel.SetClearTableActionWithAnimation += new Action(OnSetClearTableActionWithAnimation);
                ObjGameTablesViewModel.OpenCustomCreditPopup += new Action(OnOpenCustomCreditPopup);
                ObjGameTablesViewModel.SetTableRoundAction += new Action<int, int, int, int>(OnSetTableRoundAction1);
                ObjGameTablesViewModel.SetRITTableRoundAction += new Action<int, int, int, int>(OnSetRITTableRoundAction1);
                // This is the subscription that delivers OnSetAllPlayerAction, defined above.
                ObjGameTablesViewModel.SetAllPlayerAction += new Action<string, string[]>(OnSetAllPlayerAction);
                ObjGameTablesViewModel.SetDrawCommunityCards += new Action<int, int, int, int, int>(OnSetDrawCommunityCards);


                // The coordinate tables depend on MaxPlayers, which is converted with
                // Convert.ToInt32. A value that cannot be converted throws before any table is
                // assigned, and the error is logged below.
                PlayerDealerCoordinate = AnimationCLS.GetPlayerDealerCordinateNew(Convert.ToInt32(ObjGameTablesViewModel.MaxPlayers));
                // A separate call fills TempPlayerDealerCoordinate rather than copying
                // PlayerDealerCoordinate.
                TempPlayerDealerCoordinate = AnimationCLS.GetPlayerDealerCordinateNew(Convert.ToInt32(ObjGameTablesViewModel.MaxPlayers));
                PlayerChipCoordinate = AnimationCLS.GetPlayerChipCoordinateNew(Convert.ToInt32(ObjGameTablesViewModel.MaxPlayers));
                // Seat positions come from the rummy-specific layout helper, while the dealer and
                // chip positions use the general helpers.
                PlayerSeatCoordinate = AnimationCLS.GetPlayerControlRUMMYCordinateNew(Convert.ToInt32(ObjGameTablesViewModel.MaxPlayers));
            }
            catch (Exception ex)
            {
                // Everything subscribed before a failure stays subscribed, because the catch only
                // logs the error.
                ModCommon.TraceLog("Error GameTableNew -  PlayersServerActions " + ex.Message + ex.StackTrace);
            }
        }


        #endregion
    }
}
