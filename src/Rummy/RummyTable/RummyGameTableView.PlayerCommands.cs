/*
 * Handles the per-seat commands the game server sends to this rummy table and keeps the page in
 * step with them. Each command first goes to the base game table, and then a switch on its name
 * does the work. Some cases update seat reservation state, the action and pre-play panels, chat,
 * or the tourney rebuy and deal popups. The rest go to RummyCardControl, sometimes with rewritten
 * details. The TURN case sets IsMyTurn, which the GROUP case later reads to enable or disable the
 * DROP button, and the RESPCARD case uses GetPlayerLocation to add another seat's on-screen
 * offset.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.RummyGameTable;
using CallaLio.Views.Chat;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using CallaLio.Views.GameTables;
using CallaLio.Views.GameTables.SubViews;
using CallaLio.Views.Rummy.SubView;
using RoundedBoxView.Forms.Plugin.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Thickness = Xamarin.Forms.Thickness;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class RummyGameTableView : ContentPage
    {
        #region Base Game Public Methods

        /// <summary>
        /// Trigger to all players for the updation of player control
        /// </summary>
        /// <param name="e">Cmd Event Args Instance</param>
        /// <returns>The command's handling, the card control's included</returns>
        async Task ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl(CmdEventArgs e)
        {
            // There are two layers of try. The first part, the base-table notification, logs its
            // own errors, so the command switch below still runs after a failure there. The outer
            // catch covers anything thrown outside both.
            try
            {
            try
            {

                // When the base table exists, it gets the seat, command and details unchanged,
                // before any handling here. This includes CHAT commands that the mute check later
                // cuts short.
                if (objBaseGameTable != null)
                    objBaseGameTable.NotifyPlayerControl(e.playerSeatNo, e.command, e.objCommandDetails);

                switch (e.playerSeatNo)
                {
                    case 1:
                        var name = Player1.OBJPlayerModel.PlayerName;
                        break;
                    case 2:
                        var name1 = Player2.OBJPlayerModel.PlayerName;
                        break;
                    case 3:
                        var name3 = Player3.OBJPlayerModel.PlayerName;

                        break;
                    case 4:
                        var name4 = Player4.OBJPlayerModel.PlayerName;

                        break;
                    case 5:
                        var name5 = Player5.OBJPlayerModel.PlayerName;

                        break;
                    case 6:
                        var name6 = Player6.OBJPlayerModel.PlayerName;

                        break;
                    case 7:
                        var name7 = Player7.OBJPlayerModel.PlayerName;

                        break;
                    case 8:
                        var name8 = Player8.OBJPlayerModel.PlayerName;

                        break;
                    case 9:
                        var name9 = Player9.OBJPlayerModel.PlayerName;

                        break;
                    case 10:
                        var name10 = Player10.OBJPlayerModel.PlayerName;

                        break;

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableNew -  OnSetToSinglePlayerAction " + ex.Message.ToString() + ex.StackTrace);
            }

            // Each case reads objCommandDetails by fixed index. An index past the end, or a field
            // that fails to convert, throws into the catch at the end of this block, which logs
            // the error and skips the rest of that case.
            try
            {
                switch (e.command)
                {
                    case "SETDETAILS":
                        if (ObjGameTablesViewModel.MySeatNo == e.playerSeatNo)
                        {
                            if (ObjTableCreditForm != null && ObjTableCreditForm.IsPageOpen)
                            {
                                ObjTableCreditForm.AutoCloseForm();
                            }
                            try
                            {
                                if (Convert.ToBoolean(e.objCommandDetails[5]))
                                {
                                    objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                                    ActionControl.IsPlayerSitout = true;
                                    ActionControl.ControlPNLType = GameActionPanel.IAMBACKPANEL;
                                }
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error GameTable SETDETAILS " + ex.Message.ToString() + ex.StackTrace);
                            }
                        }

                        if (ObjGameTablesViewModel.MySeatNo > 0)
                        {
                            ObjGameTablesViewModel.SeatNoForReserve = -1;
                        }
                        // So is a reservation whose seat another player has taken.
                        if (e.playerSeatNo == ObjGameTablesViewModel.SeatNoForReserve && !string.IsNullOrEmpty(e.objCommandDetails[3]) && e.objCommandDetails[2] != App.objMainUserViewModel.UserId.ToString())
                        {
                            ObjGameTablesViewModel.SeatNoForReserve = -1;
                        }
                        break;

                    // This does the same reservation clearing as SETDETAILS, without the sit-out
                    // or credit-form steps.
                    case "SETMYASEATNUMBER":
                        if (ObjGameTablesViewModel.MySeatNo > 0)
                        {
                            ObjGameTablesViewModel.SeatNoForReserve = -1;
                        }
                        break;

                    // Both panels are hidden first, and then the pre-play panel is shown again
                    // with details[2] and details[3]. Each PREPLAY therefore starts from a hidden
                    // state.
                    case "PREPLAY":
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                        objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "PREPLAY", new string[] { e.objCommandDetails[2], e.objCommandDetails[3] });
                        break;

                    // At the muck stage, both the action panel and the pre-play panel are hidden.
                    case "SHOWMUCK":
                        objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                        break;

                    case "CHAT":
                        try
                        {
                            try
                            {
                                // If a player note for this seat's PlayerId marks the player as
                                // muted, the method returns at once and nothing more runs for this
                                // command. A failure during the lookup is only logged, and the
                                // chat is still shown.
                                int Id = GetPlayerComponent(e.playerSeatNo).PlayerId;
                                if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(Id))
                                {
                                    if (SettingsImplementationChanges.ObjPlayerNote[Id].IsMutePlayer)
                                    {
                                        return;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error GameTable case CHAT: " + ex.Message.ToString() + ex.StackTrace);
                            }

                            string UrlImagePath = "";


                            string PlayerName = "";

                            string[] SenderSplit = e.objCommandDetails[1].Split('>');
                            // When the sender is my own email, that email becomes the shown name
                            // and my profile image is used. For any other sender at a seat above
                            // 0, the seat's display name and image are used. Seat 0 or below
                            // leaves both empty.
                            if (App.objMainUserViewModel.UserEmail == SenderSplit[0].ToString().Trim())
                            {
                                PlayerName = SenderSplit[0].ToString().Trim();
                                UrlImagePath = App.objMainUserViewModel.ProfileImageSource;
                            }
                            else if (e.playerSeatNo > 0)
                            {
                                PlayerName = GetPlayerComponent(e.playerSeatNo).PlayerDisplayName;
                                UrlImagePath = GetPlayerComponent(e.playerSeatNo).PlayerImageURL;
                            }

                            // An empty or null image path falls back to "DefaultAvatar25".
                            if (String.IsNullOrEmpty(UrlImagePath))
                            {
                                UrlImagePath = "DefaultAvatar25";
                            }

                            // Each "//n" in the message becomes a real newline, so "a//nb" shows
                            // as two lines, "a" and "b".
                            string Message = SenderSplit[1].ToString().Contains("//n") ? SenderSplit[1].ToString().Replace("//n", "\n") : SenderSplit[1].ToString();
                            
                            // The chat box receives the fields in the order name, message, image.
                            string[] ChatContents = {
                                                        PlayerName.ToString(),
                                                        Message.ToString(),
                                                        UrlImagePath
                                                    };
                            
                            ObjChatBox.ReceiveChat(ChatContents);
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error GAMETABLE CHAT " + ex.Message.ToString());
                        }
                        break;
                    // This undoes the sit-out state that SETDETAILS can set: it clears the flag,
                    // sets the panel type to hidden, and hides both panels.
                    case "CLEARSTANDUPNSITOUT":
                        ActionControl.IsPlayerSitout = false;
                        ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;

                        objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                        break;

                    case "SINGLEBOUNTYUPDATE":
                        // Calling ToString on a string array gives its type name. The trace
                        // therefore records only that the command arrived, not its fields.
                        ModCommon.TraceLog("COMMAND RECIVIED SINGLEBOUNTYUPDATE = " + e.objCommandDetails?.ToString());
                        break;

                    // EMOJI|{email}|{target seat}|{emoji}|{sender seat}: an emoji GameServer relays.
                    case "EMOJI":
                        // The whole details array, command name included, is passed on as
                        // received.
                        PlayOtherPlayerEmoji(e.objCommandDetails);
                        break;

                    // REBUY|{seconds}|{balance}|{fee}|{chips}|{rebuys so far}|{two rebuys allowed}:
                    // GameServer's rebuy offer to a short-stacked player at a tourney table.
                    case "REBUY":
                        // EligibleBalance is parsed with the invariant culture, so "12.5" reads as
                        // 12.5 whatever the device locale. The other fields stay as strings except
                        // the two-rebuys flag. The data is loaded before the view is made visible.
                        TourneyAddOnRebuy.LoadTourneyAddonRebuyInfo(new TournamentRebuyAddOnData
                        {
                            HeaderText = "Rebuy",
                            TotalTime = e.objCommandDetails[1],
                            EligibleBalance = Convert.ToDouble(e.objCommandDetails[2], CultureInfo.InvariantCulture),
                            RubuyCost = e.objCommandDetails[3],
                            ChipsToAdded = e.objCommandDetails[4],
                            TotalRebuys = e.objCommandDetails[5],
                            IsTwiseRebuy = Convert.ToBoolean(e.objCommandDetails[6])
                        });
                        TourneyAddOnRebuy.IsVisible = true;
                        break;

                    // ICMDEAL|{seconds}|{elapsed}|1]{name}-{payout}|2]{name}-{payout}...: GameServer's
                    // deal offer when two players are left at a tourney table.
                    case "ICMDEAL":
                        // ReadyToDeal is reset to "0", so a new offer starts with nobody ready.
                        // Skip(3) rejoins the payout entries with "|". For example,
                        // ["ICMDEAL","30","5","1]A-100","2]B-50"] loads "1]A-100|2]B-50" with 30
                        // and 5.
                        TourneyDealView.ReadyToDeal = "0";
                        TourneyDealView.LoadTourneyDealInfo(string.Join("|", e.objCommandDetails.Skip(3)), Convert.ToInt32(e.objCommandDetails[1]), Convert.ToInt32(e.objCommandDetails[2]));
                        TourneyDealView.IsVisible = true;
                        break;

                    // ICMACCEPT|{name}|{players ready} and ICMDECLINED|{name}: the answers to the deal;
                    // one refusal ends it.
                    case "ICMACCEPT":
                        // The ready count is copied from details[2] as a string.
                        TourneyDealView.ReadyToDeal = e.objCommandDetails[2];
                        break;
                    case "ICMDECLINED":
                        TourneyDealView.ClosePopup();
                        break;

                    case "JOKER":
                        // The joker details are passed to the card control unchanged.
                        await RummyCardControl.ObjCardOperations_UpdateCardsOperations(e.objCommandDetails);
                        break;

                    case "TURN":
                        try
                        {
                            // details[1] is the seat whose turn it is. Comparing it to my seat
                            // sets IsMyTurn, which GROUP reads later, and tells the card control
                            // ISActive YES or NO. A non-numeric seat throws, and IsMyTurn keeps
                            // its old value.
                            if (ObjGameTablesViewModel.MySeatNo != Convert.ToInt32(e.objCommandDetails[1]))
                            {
                                ObjGameTablesViewModel.IsMyTurn = false;
                                await RummyCardControl.ObjCardOperations_UpdateCardsOperations(new string[] { "ISActive", "NO" });
                            }
                            else
                            {
                                ObjGameTablesViewModel.IsMyTurn = true;
                                await RummyCardControl.ObjCardOperations_UpdateCardsOperations(new string[] { "ISActive", "YES" });
                            }

                            // When a turn changes, only the topmost open popup is removed.
                            if (PopupNavigation.Instance.PopupStack.Count > 0)
                            {
                                PopupNavigation.Instance.PopAsync();
                            }

                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error OnSetToSinglePlayerAction TURN : " + ex.Message);
                        }
                        break;

                    case "RESPCARD":
                        try
                        {
                            // For another seat's card, the details are rebuilt as RESPCARDOTHER
                            // with that seat's translation X and Y. The last field is empty when
                            // details[2] is "C" and details[3] otherwise. A card for my own seat
                            // is passed on unchanged.
                            if (ObjGameTablesViewModel.MySeatNo != Convert.ToInt32(e.objCommandDetails[1]))
                            {
                                PlayerChipCoOrdinates Chips = GetPlayerLocation(Convert.ToInt32(e.objCommandDetails[1]));
                                e.objCommandDetails = new string[] { "RESPCARDOTHER",
                                                                   e.objCommandDetails[2],
                                                                   Convert.ToString(Chips.X),
                                                                   Convert.ToString(Chips.Y),
                                                                   e.objCommandDetails[2] == "C" ? "" : e.objCommandDetails[3]
                                                               };
                            }
                            await RummyCardControl.ObjCardOperations_UpdateCardsOperations(e.objCommandDetails);
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error OnSetToSinglePlayerAction RESPCARD : " + ex.Message);

                        }
                        break;

                    case "THROWNCARD":
                        try
                        {
                            // Finds the discard list for the seat in index 1, adding the seat's
                            // entry on its first discard of the round.
                            var CurrentPlayerCardView = ObjAllPlayersDiscardedCard.PlayersWinningList.Where(v => v.PlayerSitNo == Convert.ToInt32(e.objCommandDetails[1])).FirstOrDefault();
                            if (CurrentPlayerCardView == null)
                            {
                                CurrentPlayerCardView = new PlayerWinningInfo { PlayerSitNo = Convert.ToInt32(e.objCommandDetails[1]), PlayerName = GetPlayerComponent(Convert.ToInt32(e.objCommandDetails[1]))?.PlayerDisplayName };
                                ObjAllPlayersDiscardedCard.PlayersWinningList.Add(CurrentPlayerCardView);
                            }
                            // The card list is created on the seat's first recorded discard.
                            if (CurrentPlayerCardView.GroupCards == null)
                                CurrentPlayerCardView.GroupCards = new ObservableCollection<CardViewModel>();

                            // details[2] is read as an integer, and ModCommon.GetRummyDeckCard
                            // turns it into the card's title.
                            CurrentPlayerCardView.GroupCards.Add(new CardViewModel
                            {
                                Category = "DiscardCard",
                                Title = ModCommon.GetRummyDeckCard(Convert.ToInt32(e.objCommandDetails[2])),
                                Mar = new Thickness(0, 0, 2, 0)

                            });
                            // Cards is rebuilt from scratch on every discard by grouping
                            // GroupCards on Category. Entries added here all have Category
                            // "DiscardCard", so the result is one group holding the seat's
                            // discards in the order they came.
                            CurrentPlayerCardView.Cards = new ObservableCollection<CardsGroupViewModel>
                            (
                                CurrentPlayerCardView.GroupCards
                                .GroupBy(i => i.Category)
                                .Select(g => new CardsGroupViewModel(g.Key, g))
                            );

                            // The original THROWNCARD details go to the card control after the
                            // discard list is updated. An exception in the steps above skips this
                            // call.
                            await RummyCardControl.ObjCardOperations_UpdateCardsOperations(e.objCommandDetails);
                        }

                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error THROWNCARD Command : " + ex.Message);

                        }
                        break;

                    case "ARRANGECARDS":
                        await RummyCardControl.ObjCardOperations_UpdateCardsOperations(e.objCommandDetails);

                        // After the cards are updated, a true details[4] calls
                        // OnUpdateButtonsAction with an empty name and false. Otherwise DROP is
                        // disabled and DECLARE is enabled.
                        if (Convert.ToBoolean(e.objCommandDetails[4]))
                        {
                            OnUpdateButtonsAction("", false);
                        }
                        else
                        {
                            OnUpdateButtonsAction("DROP", false);
                            OnUpdateButtonsAction("DECLARE", true);
                        }
                        break;

                    case "FINISHGAME":
                    case "CANCLEFINISHGAME":
                    case "OPENDECK":
                    case "MISSEDTHREETURN":
                    case "WINNERPOINT":
                    case "TIMEOUTCARD":
                        // The hand is over: the exit notice no longer tells of one.
                        if (e.command == "WINNERPOINT")
                            ObjPlayerCards.PlayerCard1 = GameTableCard.BLANKIMAGE;
                        // These end-of-hand and timeout commands all pass their details to the
                        // card control unchanged.
                        await RummyCardControl.ObjCardOperations_UpdateCardsOperations(e.objCommandDetails);

                        break;

                    case "GROUP":
                        await RummyCardControl.ObjCardOperations_UpdateCardsOperations(e.objCommandDetails);

                        // Both calls run on every GROUP, before the turn check decides the DROP
                        // state.
                        OnUpdateButtonsAction("", false);
                        OnUpdateButtonsAction("DROPCHECK", false);

                        if (ObjGameTablesViewModel.IsMyTurn == true)
                        {
                            int ActiveCardCount = 0;

                            string[] command = e.objCommandDetails;

                            // Every detail element that does not contain "GROUP" is split on
                            // commas, and each piece is counted. For example,
                            // ["GROUP","1,2,3","4,5"] gives 5. An empty element still counts as 1,
                            // because Split returns one piece.
                            for (int i = 0; i < command.Length; i++)
                            {
                                string value = command[i];
                                if (!value.Contains("GROUP"))
                                {
                                    foreach (string j in value.Split(',').ToArray())
                                    {
                                        ActiveCardCount++;
                                    }
                                }
                            }

                            // On my turn, more than 13 counted cards disables DROP, and 13 or
                            // fewer enables it. When it is not my turn, DROP is always enabled.
                            if (ActiveCardCount > 13)
                            {
                                OnUpdateButtonsAction("DROP", false);
                            }
                            else
                            {
                                OnUpdateButtonsAction("DROP", true);
                            }
                        }
                        else
                        {
                            OnUpdateButtonsAction("DROP", true);
                        }

                        break;

                    case "ROUNDSTART":
                        // The round-start details go to the card control unchanged.
                        await RummyCardControl.ObjCardOperations_UpdateCardsOperations(e.objCommandDetails);

                        break;

                    case "CARDS":
                        // The card update starts without being awaited, so the popup is pushed
                        // while it runs.
                        Task dealt = RummyCardControl.ObjCardOperations_UpdateCardsOperations(e.objCommandDetails);


                        // The table info popup is pushed with its content grid hidden after cards
                        // are dealt. A push failure is only logged, and the card update, already
                        // started, is awaited below.
                        try
                        {
                            ObjgameTableInfoPopup.IsPageOpen = true;
                            ObjgameTableInfoPopup.IsVisibleContentGrid = false;
                            PopupNavigation.Instance.PushAsync(ObjgameTableInfoPopup, true);
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error OnSetToSinglePlayerAction CARDS : " + ex.Message);
                        }
                        // Awaiting here passes any failure from the card update to the catch
                        // below, and in that case PlayerCard1 keeps its old value. details[1] is
                        // split on ':' and its first piece is read as the card number, so "23:..."
                        // gives card 23.
                        await dealt;
                        // A hand is dealt: its first card tells the exit notice of it.
                        ObjPlayerCards.PlayerCard1 = ModCommon.GetRummyDeckCard(Convert.ToInt32(e.objCommandDetails[1].Split(':')[0]));
                        break;
                }
            }
            catch (Exception ex)
            {
                // The log includes the command name, so a failure can be matched to its case.
                ModCommon.TraceLog(
                    $"Error OnSetToSinglePlayerAction command = {e.command}, Msg = {ex.Message.ToString()}, Stacktrace = {ex.StackTrace} ");
            }
            }
            catch (Exception ex)
        {
            // This catches errors thrown outside both inner try blocks.
            ModCommon.TraceLog("Error ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl"+ex.Message.ToString() + ex.StackTrace);

        }
        }

        /// <summary>
        /// Get the location information of player.
        /// </summary>
        /// <param name="SeatNumer">Player Seat Number.</param>
        /// <returns>Player location</returns>
        PlayerChipCoOrdinates GetPlayerLocation(int SeatNumer)
        {
            // The result starts as constructed. For a seat outside 1 to 10, it is returned without
            // being filled.
            PlayerChipCoOrdinates PlayerChipLocation = new PlayerChipCoOrdinates();
            try
            {
                // The values are each seat view's TranslationX and TranslationY, which are offsets
                // from the view's layout position, not absolute coordinates. RESPCARD passes them
                // on for other seats.
                switch (SeatNumer)
                {
                    case 1:
                        PlayerChipLocation.X = Player1.TranslationX;
                        PlayerChipLocation.Y = Player1.TranslationY;
                        break;

                    case 2:
                        PlayerChipLocation.X = Player2.TranslationX;
                        PlayerChipLocation.Y = Player2.TranslationY;
                        break;

                    case 3:
                        PlayerChipLocation.X = Player3.TranslationX;
                        PlayerChipLocation.Y = Player3.TranslationY;
                        break;

                    case 4:
                        PlayerChipLocation.X = Player4.TranslationX;
                        PlayerChipLocation.Y = Player4.TranslationY;
                        break;

                    case 5:
                        PlayerChipLocation.X = Player5.TranslationX;
                        PlayerChipLocation.Y = Player5.TranslationY;
                        break;

                    case 6:
                        PlayerChipLocation.X = Player6.TranslationX;
                        PlayerChipLocation.Y = Player6.TranslationY;
                        break;

                    case 7:
                        PlayerChipLocation.X = Player7.TranslationX;
                        PlayerChipLocation.Y = Player7.TranslationY;
                        break;

                    case 8:
                        PlayerChipLocation.X = Player8.TranslationX;
                        PlayerChipLocation.Y = Player8.TranslationY;
                        break;

                    case 9:
                        PlayerChipLocation.X = Player9.TranslationX;
                        PlayerChipLocation.Y = Player9.TranslationY;
                        break;

                    case 10:
                        PlayerChipLocation.X = Player10.TranslationX;
                        PlayerChipLocation.Y = Player10.TranslationY;
                        break;
                }
            }
            catch (Exception ex)
            {
                // The error is logged, and the result is returned with whatever was set before the
                // failure.
                ModCommon.TraceLog("Error GameTableLayer -  GetChipLocation " + ex.Message.ToString() + ex.StackTrace);
            }

            return PlayerChipLocation;
        }

        #endregion
    }
}
