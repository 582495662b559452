/*
 * Sends the local player's card actions to the game server as pipe-delimited text commands ending
 * in "!", and switches the table view between its active and hidden states. OnSendGroupCards
 * switches on the first element of a command array, and each action becomes one or two socket
 * commands. The finish path also swaps popups to ask for confirmation. Grouping, finish and drop
 * flatten card tokens the same way: "|" separates groups and "," separates cards within a group.
 * ChangeHideTopTable and ChangeShowTopTable either update the view model, card control and player
 * control together, or, when there is no view model, fade the board layout after two seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CallaLio.ViewModels;
using CallaLio.Views;
using CallaLio.Views.Rummy.SubView;

using CallaLio.Models;

using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using CallaLio.UtilityClasses;

using CallaLio.ViewModels.RummyGameTable;
using Rg.Plugins.Popup.Services;
using TouchEffect;
using System.Windows.Input;
using System.Net.NetworkInformation;
using System.Security;
using System.Runtime.ExceptionServices;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class RummyGameTableView : Xamarin.Forms.ContentPage, IDisposable
    {

        /// <summary>
        /// Reads SendCommand[0] as the action and, where used, SendCommand[1] as its argument. An
        /// array with no second element makes the index throw; the outer catch logs it and nothing
        /// is sent.
        /// </summary>
        async Task OnSendGroupCards(object sender, string[] SendCommand)
        {
            try
            {
                // Holds the flattened group packet built by the ISActive, CARDTODROPFINISH and
                // DROP branches.
                string ReceivedGroupPacket = "";
                switch (SendCommand[0])
                {
                    case "C":
                    case "O":
                        // Echoes the letter back in the request, so seat 3 asking with "C" sends
                        // "REQCARD|3|C!".
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"REQCARD|{ObjGameTablesViewModel.MySeatNo}|{SendCommand[0]}!");
                        break;
                    case "THROWNCARD":
                        {
                            // SendCommand[1] is the numeric card id; the same id is turned into a
                            // deck card title below for the local discard list.
                            ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"THROWNCARD|{ObjGameTablesViewModel.MySeatNo}|{SendCommand[1]}!");
                            ObjGameTablesViewModel.AbortPlayerAction(ObjGameTablesViewModel.MySeatNo);

                            // The seat's entry in PlayersWinningList is added on its first discard
                            // of the round.
                            PlayerWinningInfo ObjPlayer = ObjAllPlayersDiscardedCard.PlayersWinningList.Where(w => w.PlayerSitNo == Convert.ToInt32(ObjGameTablesViewModel.MySeatNo)).FirstOrDefault();
                            if (ObjPlayer == null)
                            {
                                ObjPlayer = new PlayerWinningInfo { PlayerSitNo = ObjGameTablesViewModel.MySeatNo, PlayerName = GetPlayerComponent(ObjGameTablesViewModel.MySeatNo)?.PlayerDisplayName };
                                ObjAllPlayersDiscardedCard.PlayersWinningList.Add(ObjPlayer);
                            }
                            // An existing entry may have no GroupCards yet, so the collection is
                            // created on first use.
                            if (ObjPlayer.GroupCards == null)
                            {
                                ObjPlayer.GroupCards = new ObservableCollection<CardViewModel>();
                            }

                            // Each discard is appended with Category "DiscardCard" and a right
                            // margin of 2 to space the cards in a row.
                            ObjPlayer.GroupCards.Add(new CardViewModel()
                            {
                                Category = "DiscardCard",
                                Title = ModCommon.GetRummyDeckCard(Convert.ToInt32(SendCommand[1])),
                                Mar = new Thickness(00, 00, 2, 00),
                            });

                            // Regroups all of the seat's cards by Category, so every discard falls
                            // into a single "DiscardCard" group.
                            var gettingcardgroups = ObjPlayer.GroupCards.GroupBy(o => o.Category)
                                    .Select(o => new CardsGroupViewModel()
                                    {
                                        Category = o.Key,
                                        Data = o.ToList()
                                    });

                            // Cards is replaced with a new collection on every discard rather than
                            // edited in place.
                            ObjPlayer.Cards = new ObservableCollection<CardsGroupViewModel>(gettingcardgroups);
                            break;
                        }

                    case "POINT":
                        RummyButtonControl.ObjCardOperations_UpdateButtonOperations(new string[2] { "POINT", SendCommand[1] }); break;
                    case "ISActive":
                        ReceivedGroupPacket = string.Empty;
                        // Flattening rule: "ISActive" and "ERROR" tokens are dropped, a "|" token
                        // closes the current group, and each card token is joined with "," unless
                        // it starts a new group. For ["ISActive","12","13","|","20","|"] the
                        // packet grows 12, 12,13, 12,13|, 12,13|20, 12,13|20|.
                        for (int CardIndex = 0; CardIndex <= SendCommand.Length - 1; CardIndex++)
                        {
                            if (SendCommand[CardIndex] != "ISActive"
                                && SendCommand[CardIndex] != "ERROR"
                                && SendCommand[CardIndex] != "|")
                            {
                                // An empty packet takes the first card as is, with no leading
                                // comma.
                                if (ReceivedGroupPacket == string.Empty)
                                {
                                    ReceivedGroupPacket = SendCommand[CardIndex];
                                }
                                else if (ReceivedGroupPacket[ReceivedGroupPacket.Length - 1] == '|')
                                {
                                    ReceivedGroupPacket = ReceivedGroupPacket + SendCommand[CardIndex];
                                }
                                else
                                {
                                    ReceivedGroupPacket = ReceivedGroupPacket + "," + SendCommand[CardIndex];
                                }
                            }
                            else if (SendCommand[CardIndex] == "|")
                            {
                                ReceivedGroupPacket = ReceivedGroupPacket + "|";
                            }
                        }
                        // Strips the final character, the "|" that closed the last group, giving
                        // "12,13|20" in the example. If no tokens were kept the string is empty,
                        // so Remove throws and the outer catch logs it without sending GROUP.
                        ReceivedGroupPacket = ReceivedGroupPacket.Remove(ReceivedGroupPacket.Length - 1, 1);
                        // GROUP carries the table id as well as the seat, unlike REQCARD and
                        // THROWNCARD.
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"GROUP|{ObjGameTablesViewModel.TableID}|{ObjGameTablesViewModel.MySeatNo}|{ReceivedGroupPacket}!");
                        break;

                    case "CARDTODROPFINISH":
                        {
                            ReceivedGroupPacket = string.Empty;
                            // Takes the current grouping from the card control rather than from
                            // SendCommand; Item2 is read as a token array in the same shape the
                            // ISActive branch reads.
                            string[] GroupPacketCommand = (await RummyCardControl.CardOperations("CARDTODROPFINISH")).Item2;

                            // SendCommand[1] is a card image name. Splitting on "_" and ".png"
                            // with empty entries removed turns "card_25.png" into ["card","25"],
                            // so Cardset[1] is the card id. A name with no "_" leaves one element,
                            // and Cardset[1] throws.
                            string[] Cardset = SendCommand[1].Split(new[] { "_", ".png" }, StringSplitOptions.RemoveEmptyEntries);

                            // PREFINISHED, naming the card being placed, is sent before the GROUP
                            // packet for the same hand.
                            string PrefinichCardPacket = $"PREFINISHED|{ObjGameTablesViewModel.MySeatNo}|{Cardset[1]}!";

                            ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(PrefinichCardPacket);

                            for (int CardIndex = 0; CardIndex <= GroupPacketCommand.Length - 1; CardIndex++)
                            {
                                if (GroupPacketCommand[CardIndex] != "ISActive"
                                    && GroupPacketCommand[CardIndex] != "ERROR"
                                    && GroupPacketCommand[CardIndex] != "|")
                                {
                                    if (ReceivedGroupPacket == string.Empty)
                                    {
                                        ReceivedGroupPacket = GroupPacketCommand[CardIndex];
                                    }
                                    else if (ReceivedGroupPacket[ReceivedGroupPacket.Length - 1] == '|')
                                    {
                                        ReceivedGroupPacket = ReceivedGroupPacket + GroupPacketCommand[CardIndex];
                                    }
                                    else
                                    {
                                        ReceivedGroupPacket = ReceivedGroupPacket + "," + GroupPacketCommand[CardIndex];
                                    }
                                }
                                else if (GroupPacketCommand[CardIndex] == "|")
                                {
                                    ReceivedGroupPacket = ReceivedGroupPacket + "|";
                                }
                            }
                            // Same trailing "|" strip as in the ISActive branch.
                            ReceivedGroupPacket = ReceivedGroupPacket.Remove(ReceivedGroupPacket.Length - 1, 1);
                            ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"GROUP|{ObjGameTablesViewModel.TableID}|{ObjGameTablesViewModel.MySeatNo}|{ReceivedGroupPacket}!");

                            // Closes the popup registered through PopupClose, then pops the
                            // topmost page of the plugin's popup stack if one is open, before the
                            // confirmation is pushed.
                            this.PopupClose?.Invoke();

                            if (PopupNavigation.Instance.PopupStack.Any())
                            {
                                PopupNavigation.Instance.PopAsync(true);
                            }

                            string[] FinishCommand = new string[2] { "FINISH", "Are you sure you want to finish ? " };

                            // A new popup is built for each finish attempt and given the FINISH
                            // prompt and the card id parsed above.
                            ObjToFinishPopUp = null;
                            ObjToFinishPopUp = new ToFinishPopUp(FinishCommand);
                            ObjToFinishPopUp.iCardsImage = Cardset[1];
                            // The answer goes to OnButtonYesNoClick, which sends FINISHED on "Yes"
                            // and puts the card back on "No". Either answer then unsubscribes, so
                            // the handler runs once for each popup.
                            ObjToFinishPopUp.OnButtonYesOrNoClickEvent += 
                            (answer, card) => 
                                {
                                    OnButtonYesNoClick(answer, card);
                                ObjToFinishPopUp.UnSubScribleEvents();
                            };

                            // Not awaited, so the method returns while the popup is still being
                            // shown.
                            PopupNavigation.Instance.PushAsync(ObjToFinishPopUp, true);
                            break;
                        }
                    case "DROP":
                        // A failure here is logged under its own DROP message and ends only this
                        // branch.
                        try
                        {
                            ReceivedGroupPacket = string.Empty;
                            // Same source of grouping tokens as the finish branch, requested with
                            // "DROP".
                            string[] GroupPacketCommand = (await RummyCardControl.CardOperations("DROP")).Item2;
                            for (int CardIndex = 0; CardIndex <= GroupPacketCommand.Length - 1; CardIndex++)
                            {
                                if (GroupPacketCommand[CardIndex] != "ISActive"
                                    && GroupPacketCommand[CardIndex] != "ERROR"
                                    && GroupPacketCommand[CardIndex] != "|")
                                {
                                    if (ReceivedGroupPacket == string.Empty)
                                    {
                                        ReceivedGroupPacket = GroupPacketCommand[CardIndex];
                                    }
                                    else if (ReceivedGroupPacket[ReceivedGroupPacket.Length - 1] == '|')
                                    {
                                        ReceivedGroupPacket = ReceivedGroupPacket + GroupPacketCommand[CardIndex];
                                    }
                                    else
                                    {
                                        ReceivedGroupPacket = ReceivedGroupPacket + "," + GroupPacketCommand[CardIndex];
                                    }
                                }
                                else if (GroupPacketCommand[CardIndex] == "|")
                                {
                                    ReceivedGroupPacket = ReceivedGroupPacket + "|";
                                }
                            }
                            ReceivedGroupPacket = ReceivedGroupPacket.Remove(ReceivedGroupPacket.Length - 1, 1);
                            // DROP sends the seat and packet without a table id, and no separate
                            // GROUP command is sent for a drop.
                            ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"DROP|{ObjGameTablesViewModel.MySeatNo}|{ReceivedGroupPacket}!");
                        }
                        catch (Exception ex)
                        { ModCommon.TraceLog($"Error Card Send Command  DROP: {ex.Message}"); }

                        break;
                }
            }
            catch (Exception Ex)
            {
                // Catches failures from every branch except DROP, which has its own handler, so
                // the method does not throw to its caller.
                ModCommon.TraceLog($"Error Card Send Command : {Ex.Message}");
            }
        }

        /// <summary>
        /// Moves the table into its inactive state. With a view model, it turns off card
        /// highlighting, clears the active-tab flag on the view model and the card control, and
        /// tells player control 0 "SETACTIVETAB" with "0". Without a view model, it fades the board
        /// out.
        /// </summary>
        private async void ChangeHideTopTable()
        {
            try
            {
                if (ObjGameTablesViewModel != null)
                {
                    ObjPlayerCards.HighLightCard = GameTableCard.DNTHIGHTLIGHT;
                    ObjGameTablesViewModel.IsGameTabActive = false;
                    if (RummyCardControl != null)
                    { RummyCardControl.IsGameTabActive = false; }


                    objBaseGameTable?.NotifyPlayerControl(0, "SETACTIVETAB", new string[1] { "0" });
                }
                else
                {
                    // Without a view model, after two seconds the board layout fades to opacity 0
                    // over 1 ms and is made input transparent, so taps pass through. The delay is
                    // not awaited, so the method returns at once.
                    Task.Delay(2000).ContinueWith((t) =>
                    {
                        // The continuation runs off the UI thread, so the layout changes are
                        // posted to the main thread.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                await ObjGameBoard.tableLayout.FadeTo(0, 1);
                                ObjGameBoard.tableLayout.InputTransparent = true;
                            }
                            catch (Exception e)
                            { ModCommon.TraceLog($"Error ChangeHideTopTable {e.Message}"); }
                        });
                    });
                }
            }
            catch (Exception ex)
            {
                // Any failure in the main path is logged with its stack trace, then handled by the
                // same delayed fade-out as the else branch, here awaited.
                ModCommon.TraceLog($"Error ChangeHideTopTable {ex.Message.ToString()}{ex.StackTrace}");
                await Task.Delay(2000).ContinueWith((t) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            await ObjGameBoard.tableLayout.FadeTo(0, 1);
                            ObjGameBoard.tableLayout.InputTransparent = true;
                        }
                        catch (Exception e)
                        { ModCommon.TraceLog($"Error ChangeHideTopTable {e.Message}"); }
                    });
                });
            }
        }
        /// <summary>
        /// Mirrors ChangeHideTopTable: it highlights cards, sets the active-tab flags to true,
        /// deselects the player's cards and sends "SETACTIVETAB" with "1".
        /// </summary>
        private async void ChangeShowTopTable()
        {
            try
            {
                if (ObjGameTablesViewModel != null)
                {
                    ObjPlayerCards.HighLightCard = GameTableCard.HIGHTLIGHT;
                    ObjGameTablesViewModel.IsGameTabActive = true;
                    if (RummyCardControl != null)
                    { RummyCardControl.IsGameTabActive = true; }

                    if (ObjPlayerCards != null)
                    { ObjPlayerCards.IsSelected = false; }

                    objBaseGameTable?.NotifyPlayerControl(0, "SETACTIVETAB", new string[1] { "1" });
                }
                else
                {
                    // The fallback fades the board back to full opacity, re-enables input and
                    // restores the card highlight after two seconds.
                    Task.Delay(2000).ContinueWith((t) =>
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                await ObjGameBoard.tableLayout.FadeTo(1, 1);
                                ObjGameBoard.tableLayout.InputTransparent = false;
                                this.ObjPlayerCards.HighLightCard = GameTableCard.HIGHTLIGHT;
                            }
                            catch (Exception e)
                            { ModCommon.TraceLog($"Error ChangeShowTopTable {e.Message}"); }
                        });
                    });
                }
            }
            catch (Exception ex)
            {
                // Same delayed fallback as the else branch, awaited after logging.
                ModCommon.TraceLog($"Error ChangeHideTopTable {ex.Message.ToString()}{ex.StackTrace}");
                await Task.Delay(2000).ContinueWith((t) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            await ObjGameBoard.tableLayout.FadeTo(1, 1);
                            ObjGameBoard.tableLayout.InputTransparent = false;
                            this.ObjPlayerCards.HighLightCard = GameTableCard.HIGHTLIGHT;
                        }
                        catch (Exception e)
                        { ModCommon.TraceLog($"Error ChangeShowTopTable {e.Message}"); }
                    });
                });
            }
        }
    }
}
