/*
 * Handles the server messages that drive one player's rummy table: the deal, the joker, the open
 * and closed decks, turns, draws by this player and by others, discards, declaring, the round
 * start and the end of a game. The dispatcher reads the message kind from the first array element.
 * It then updates VM, the deck and finish-card images and the card list of this partial control,
 * playing animations and sounds along the way. State that carries from one message to the next
 * lives in VM and in the IsMyTurn and IsDroponNextTurn flags. A JOKER message must set
 * CurrentJokerCardForAllShapes before later open-deck cards can be marked as jokers, and a drop
 * asked for off-turn waits for the next ISActive.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.UtilityClasses;
using System.Threading.Tasks;
using CallaLio.ViewModels.RummyGameTable;
using static CallaLio.UtilityClasses.ModCommon;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class CSTRummyCardControl : ContentView
    {
        /// <summary>
        /// Dispatches one server message for the card table. obj[0] is the message kind and the
        /// rest are its fields. The task ends when the message is handled, so the table handles
        /// the next one after it; anything thrown reaches the outer catch, which only writes a
        /// trace. Unknown kinds fall through the switch and do nothing.
        /// </summary>
        public async Task ObjCardOperations_UpdateCardsOperations(string[] obj)
        {
            try
            {
                Console.WriteLine(obj);
                // Holds the image source of a drawn card; only RESPCARD and RESPCARDOTHER set it,
                // and it is cleared after the switch.
                string currCardToPick = string.Empty;
                switch (obj[0])
                {
                    case "CARDS":
                        // The hiding and the button reset finish on the main thread before
                        // AnimateCards starts, so the deal animates over a cleared table.
                        await Device.InvokeOnMainThreadAsync(async () =>
                        {
                            VM.IsVisibleMainGrid = false;
                            VM.WaitForDeclareISVisible = false;
                            VM.ShowBackgroundPopUpISVisible = false;
                            VM.StkCardSETIsVisible = false;
                            UpdateButtons("", true);
                        });
                        await AnimateCards(obj);
                        // The table and the hand hidden for the deal show again once it is dealt.
                        VM.IsVisibleMainGrid = true;
                        VM.StkCardSETIsVisible = true;
                        break;
                    case "JOKER":
                        try
                        {
                            if (!VM.IsVisibleMainGrid)
                                VM.IsVisibleMainGrid = true;
                            if (!VM.StkCardSETIsVisible)
                                VM.StkCardSETIsVisible = true;
                            // obj[1] is the joker card number. Convert.ToSByte accepts only -128
                            // to 127, so a larger number throws OverflowException; the catch below
                            // logs it and the later joker fields stay unchanged.
                            VM.JokerCardNo = Convert.ToInt32(obj[1]);
                            VM.JokerCardInBytes = Convert.ToSByte(VM.JokerCardNo);
                            // Reduces the card number to a rank index from 0 to 12, which
                            // open-deck cards are compared against. For example, 17 gives 17 % 52
                            // = 17, then 17 % 13 = 4. Zero gives 0, while a nonzero multiple of 52
                            // such as 52 gives 12.
                            VM.CurrentJokerCardForAllShapes = ((VM.JokerCardInBytes % 52 != 0) || (VM.JokerCardInBytes == 0)) ? Convert.ToByte((VM.JokerCardInBytes % 52) % 13) : 12;
                            var sourceImage = ModCommon.GetRummyDeckCard(Convert.ToInt32(obj[1]));
                            JokerCard.Source = sourceImage;
                            // The closed deck shows the card back, and its joker marker is cleared
                            // first, then shown again only when the joker number is not 52.
                            closeDeck.Source = "backcard_rummy2"; VM.IsVisibleCloseDeckJoker = false;
                            if (VM.JokerCardNo != 52)
                                VM.IsVisibleCloseDeckJoker = true;
                        }
                        catch (Exception ex)
                        {
                            TraceLog("Error CSTRummyCardControl-JOKER  : " + ex.Message.ToString() + ex.StackTrace);
                        }
                        break;
                    case "OPENDECK":
                        try
                        {
                            // A field with colons carries the card number in its last part, so
                            // "x:y:30" shows card 30. Either way the joker marker shows when the
                            // card's rank (30 % 13 = 4) equals CurrentJokerCardForAllShapes.
                            if (obj[1].Contains(":"))
                            {
                                var result = obj[1].Split(':').ToArray();
                                var sourceImage = ModCommon.GetRummyDeckCard(Convert.ToInt32(result[result.Length - 1]));
                                VM.OpenDeckSource = sourceImage; VM.IsVisibleOpenDeckJoker = false;
                                if (VM.CurrentJokerCardForAllShapes == (Convert.ToInt32(result[result.Length - 1]) % 13))
                                    VM.IsVisibleOpenDeckJoker = true;
                            }
                            else
                            {
                                var sourceImage = ModCommon.GetRummyDeckCard(Convert.ToInt32(obj[1]));
                                VM.OpenDeckSource = sourceImage; VM.IsVisibleOpenDeckJoker = false;
                                if (VM.CurrentJokerCardForAllShapes == (Convert.ToInt32(obj[1]) % 13))
                                    VM.IsVisibleOpenDeckJoker = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceLog("Error CSTRummyCardControl-OPENDECK  : " + ex.Message.ToString() + ex.StackTrace);
                        }
                        break;
                    case "ISActive":
                        try
                        {
                            VM.IsEnableMainGrid = true;
                            // Any value other than "NO" is taken as this player's turn.
                            if (obj[1] == "NO")
                            {
                                // Off turn, both closed-deck images, the open deck and the finish
                                // card are disabled and IsMyTurn is cleared.
                                closeDeck.IsEnabled = false;
                                closeDeck1.IsEnabled = false;
                                openDeck.IsEnabled = false; IsMyTurn = false;
                                VM.IsCardPicked = true;
                                FrameOpenDeck.IsEnabled = false;
                                Finishcard.IsEnabled = false;
                                FrameFinishCard.IsEnabled = false;
                            }
                            else
                            {
                                // A drop asked for by DROPONNEXTTURN while it was not this
                                // player's turn is sent now, at the start of the turn.
                                if (IsDroponNextTurn)
                                {
                                    SendCardActionstoView(new[] { "DROP" });
                                }
                                closeDeck.IsEnabled = true;
                                closeDeck1.IsEnabled = true;
                                openDeck.IsEnabled = true;
                                VM.IsCardPicked = false;
                                FrameOpenDeck.IsEnabled = true;
                                // The finish card stays disabled until a card is drawn; RESPCARD
                                // enables it.
                                Finishcard.IsEnabled = false;
                                FrameFinishCard.IsEnabled = false;
                                IsMyTurn = true;
                                await PlayGameTableSound("YOURTURN");
                            }
                            // On both branches the list selection is cleared and the current
                            // grouped hand is passed to SendCardActionstoView.
                            ListItems.SelectedItems = null;
                            var currCards = await VM.AllGroupsCardDetails();
                            SendCardActionstoView(currCards);
                        }
                        catch (Exception ex)
                        {
                            TraceLog("Error CSTRummyCardControl-ISActive  : " + ex.Message.ToString() + ex.StackTrace);
                        }
                        break;
                    case "RESPCARD":
                        try
                        {
                            openDeck.IsEnabled = true; FrameOpenDeck.IsEnabled = true;
                            Finishcard.IsEnabled = true;
                            // obj[3] is the drawn card's number and obj[2] names the deck it came
                            // from, "C" for closed or "O" for open. The image source is looked up
                            // before any animation.
                            FrameFinishCard.IsEnabled = true; currCardToPick = ModCommon.GetRummyDeckCard(Convert.ToInt32(obj[3]));
                            // The group count is read before the card joins the hand and sets how
                            // far right the card flies. With 3 groups, a closed-deck card goes to
                            // x = 100 + 3 × 35 = 205, y = 120.
                            var cardsGrpCount = VM.CardsGroup.Count;
                            if (obj[2] == "C")
                            {
                                closeDeck.IsVisible = true;
                                uint speed = 300; double xv = closeDeck1.TranslationX; double yv = closeDeck1.TranslationY;
                                double xView = 100 + Convert.ToInt32(cardsGrpCount * 35); double yview = 120;
                                closeDeck1.Source = currCardToPick;
                                // closeDeck1 shows the drawn face, flips, then slides while
                                // fading. Its start position and opacity were saved and are
                                // restored afterwards, and it is set back to the card back, so the
                                // same image can animate the next draw.
                                await closeDeck1.RotateYTo(-90, speed, Easing.SpringIn);
                                await closeDeck1.RotateYTo(-360, speed, Easing.SpringOut);
                                await Task.WhenAll(
                                    closeDeck1.TranslateTo(xView, yview, speed, Easing.Linear),
                                    closeDeck1.FadeTo(0, speed)
                                );
                                closeDeck1.TranslationX = xv;
                                closeDeck1.TranslationY = yv;
                                closeDeck1.Opacity = 1;
                                closeDeck1.Source = null;
                                closeDeck1.Source = "backcard_rummy2.png";
                            }
                            else if (obj[2] == "O")
                            {
                                VM.OpenDeckSource = currCardToPick;
                                VM.OpenDeckSource1 = currCardToPick;
                                openDeck.IsVisible = true;
                                uint speed = 300;
                                await openDeck.RotateYTo(-90, speed, Easing.SpringIn);
                                await openDeck.RotateYTo(-360, speed, Easing.SpringOut);
                                // Open-deck draws step 25 per group instead of 35, so 3 groups
                                // give x = 175, y = 125. openDeck1 is then cleared and snapped
                                // back with a zero-length move.
                                double xView = 100 + Convert.ToInt32(cardsGrpCount * 25);
                                await openDeck1.TranslateTo(xView, 125, 300, Easing.Linear);
                                VM.OpenDeckSource1 = "";
                                await openDeck1.TranslateTo(0, 0, 0, Easing.Linear);
                            }
                            // PlayerCardRequest adds the card to the hand while the sound plays;
                            // both finish before UpdateButtons turns the drop button off.
                            await Task.WhenAll(
                                VM.PlayerCardRequest(currCardToPick),
                                PlayGameTableSound("FOLD"));
                            UpdateButtons("DROP", false);
                        }
                        catch (Exception ex)
                        {
                            TraceLog("Error CSTRummyCardControl-RESPCARD  : " + ex.Message.ToString() + ex.StackTrace);
                        }
                        break;
                    case "RESPCARDOTHER":
                        try
                        {
                            // For another player's draw, obj[2] and obj[3] give the target offset
                            // straight from the message rather than from the group count. The card
                            // face is shown only for the open deck, taken from obj[4].
                            uint speed = 350; var xView = Convert.ToDouble(obj[2]); var yview = Convert.ToDouble(obj[3]);
                            double xv = 0, yv = 0;
                            if (obj[1] == "C")
                            {
                                xv = closeDeck1.TranslationX; yv = closeDeck1.TranslationY;
                                closeDeck1.Source = "backcard_rummy2.png";
                                await Task.WhenAll(
                                    closeDeck1.TranslateTo(xView, yview, speed, Easing.Linear),
                                    closeDeck1.FadeTo(0, speed)
                                );
                                // After the face-down card has moved, the closed-deck image goes
                                // back to its saved position and full opacity, but with no source.
                                closeDeck1.TranslationX = xv;
                                closeDeck1.TranslationY = yv;
                                closeDeck1.Opacity = 1;
                                closeDeck1.Source = null;
                            }
                            else if (obj[1] == "O")
                            {
                                currCardToPick = ModCommon.GetRummyDeckCard(Convert.ToInt32(obj[4]));
                                VM.OpenDeckSource1 = currCardToPick;
                                openDeck.IsVisible = true;
                                await openDeck1.TranslateTo(xView, yview, speed, Easing.Linear);
                                VM.OpenDeckSource1 = "";
                                await openDeck1.TranslateTo(0, 0, 0, Easing.Linear);
                            }
                            await Task.WhenAll(PlayGameTableSound("FOLD"));
                        }
                        catch (Exception ex)
                        {
                            TraceLog("Error CSTRummyCardControl-RESPCARDOTHER  : " + ex.Message.ToString() + ex.StackTrace);
                        }
                        break;
                    case "TIMEOUTCARD":
                        try
                        {
                            // The timed-out card is matched by its image source, the same kind of
                            // key RESPCARD passes to PlayerCardRequest.
                            string currCard = ModCommon.GetRummyDeckCard(Convert.ToInt32(obj[1]));
                            VM.RemoveTimedoutCard(currCard);
                            await PlayGameTableSound("CARDSHUFF");
                            UpdateButtons("DROP", true);
                        }
                        catch (Exception ex)
                        {
                            TraceLog("Error CSTRummyCardControl-TIMEOUTCARD  : " + ex.Message.ToString() + ex.StackTrace);
                        }
                        break;
                    case "THROWNCARD":
                        try
                        {
                            // The open deck and its joker marker are cleared first so the previous
                            // top card's marker does not remain. obj[2] is the thrown card, and it
                            // is marked as a joker by the same rank test as OPENDECK.
                            VM.OpenDeckSource = ""; VM.IsVisibleOpenDeckJoker = false;
                            var sourceImage = ModCommon.GetRummyDeckCard(Convert.ToInt32(obj[2]));
                            VM.OpenDeckSource = sourceImage;
                            if (VM.CurrentJokerCardForAllShapes == (Convert.ToInt32(obj[2]) % 13))
                                VM.IsVisibleOpenDeckJoker = true;
                            openDeck.IsVisible = true;
                        }
                        catch (Exception ex)
                        {
                            TraceLog("Error CSTRummyCardControl-THROWNCARD  : " + ex.Message.ToString() + ex.StackTrace);
                        }
                        break;
                    case "FINISHGAME":
                       try
                        {
                            // Switches to the declare view: quick grouping is hidden, the declare
                            // popups are shown, the finish card is turned face down and the
                            // Declare button is enabled.
                            VM.QuickGrpISVisible = false; VM.ShowDeclarePopUpISVisible = true;
                            VM.DeclarePopupISVisible = true;
                            Finishcard.Source = "backcard_rummy2";
                            UpdateButtons("DECLARE", true);
                        }
                        catch (Exception ex)
                        {
                            TraceLog("Error CSTRummyCardControl-FINISHGAME  : " + ex.Message.ToString() + ex.StackTrace);
                        }
                        break;
                    case "GROUP":
                        await Device.InvokeOnMainThreadAsync(async () =>
                        {
                        });
                        break;
                    case "WINNERPOINT":
                        // Empties the hand and its groups and hides the table as at the start of a
                        // deal. This case has no try of its own, so any exception goes to the
                        // outer catch.
                        VM.Cards.Clear(); VM.CardsGroup.Clear();
                        VM.IsVisibleMainGrid = false;
                        VM.WaitForDeclareISVisible = false;
                        VM.ShowBackgroundPopUpISVisible = false;
                        VM.StkCardSETIsVisible = false;
                        UpdateButtons("", true);
                        break;
                    case "ROUNDSTART":
                        // Resets the buttons and the drop-on-next-turn choice so nothing from the
                        // last round carries over.
                        UpdateButtons("", false);
                        UpdateButtons("DROPCHECK", false);
                        IsDroponNextTurn = false;
                        VM.StkCardSETIsVisible = false; VM.ShowDeclarePopUpISVisible = false;
                        VM.QuickGrpISVisible = false; VM.DeclarePopupISVisible = false;
                        VM.ShowBackgroundPopUpISVisible = true; VM.IsVisibleMainGrid = true;
                        VM.IsEnableMainGrid = true; VM.RoundStartPopuptxtISVisible = true;
                        Finishcard.Source = "";
                        // obj[1] is the countdown in milliseconds, and integer division truncates,
                        // so both 15000 and 15999 show 15 seconds in the popup text.
                        VM.GameStartTimer = Convert.ToInt32(Convert.ToInt32(obj[1]) / 1000);
                        await PlayGameTableSound("CARDSHUFF");
                        VM.RoundStartPopuptxt = "Game Will Start in " + (VM.GameStartTimer).ToString() + " Seconds(s)";
                        Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                        {
                            return false;
                        });
                        break;

                    case "DROPONNEXTTURN":
                        // Only the exact string "Yes" turns the request on; any other value
                        // unchecks the drop check button and clears the flag.
                        if (obj[1] == "Yes")
                        {
                            // On this player's turn the drop is sent at once; otherwise ISActive
                            // sends it when the turn comes.
                            if (IsMyTurn)
                                SendCardActionstoView(new[] { "DROP" });
                            else
                                IsDroponNextTurn = true;
                        }
                        else
                        {
                            UpdateButtons("DROPCHECK", false);
                            IsDroponNextTurn = false;
                        }
                        break;
                    case "ARRANGECARDS":
                        try
                        {
                            VM.IsAddNewGroup = false; VM.ShowDeclarePopUpISVisible = false; VM.DeclarePopupISVisible = false;
                            // Convert.ToBoolean accepts "True" or "False" in any letter case. Any
                            // other text throws FormatException, which the catch logs after the
                            // popups were already hidden.
                            if (Convert.ToBoolean(obj[4]))
                            {
                                VM.WaitForDeclaretxt = "Please wait for all the players to declare.";
                                VM.ShowDeclarePopUpISVisible = true; VM.WaitForDeclareISVisible = true;
                                UpdateButtons("", false);
                            }
                            else
                            {
                                // obj[3] goes into the text as the name of who declared, and this
                                // player gets the Declare button in place of Drop.
                                VM.WaitForDeclaretxt = "   " + obj[3] + " declared " + "\n Please group your cards and click Declare button";
                                VM.ShowDeclarePopUpISVisible = true; VM.WaitForDeclareISVisible = true;
                                UpdateButtons("DROP", false);
                                UpdateButtons("DECLARE", true);
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceLog("Error ARRANGECARDS : " + ex.Message.ToString() + ex.StackTrace);
                        }
                        break;
                    case "ARRANGECARDTIMEOUT":
                        try
                        {
                            // Only hides the background and waiting popups; the buttons keep
                            // whatever state ARRANGECARDS left.
                            VM.ShowBackgroundPopUpISVisible = false; VM.WaitForDeclareISVisible = false;
                        }
                        catch (Exception ex)
                        {
                            TraceLog("Error ARRANGECARDTIMEOUT : " + ex.Message.ToString() + ex.StackTrace);
                        }
                        break;
                    case "MISSEDTHREETURN":
                        // The notice reuses the waiting popup that ARRANGECARDS fills, and like
                        // WINNERPOINT this case relies on the outer catch.
                        VM.WaitForDeclaretxt = "       You missed last 3 turns,\n   Please sit to play the next game.";
                        VM.ShowBackgroundPopUpISVisible = true; VM.WaitForDeclareISVisible = true;
                        UpdateButtons("DROP", false);
                        UpdateButtons("", false);
                        break;
                    case "CANCLEFINISHGAME":
                        try
                        {
                            VM.ShowDeclarePopUpISVisible = false; VM.DeclarePopupISVisible = false;
                            // The finished card goes back into the hand. CardsGroup is then
                            // rebuilt as a new collection from all cards grouped by Category, with
                            // groups in the order their categories first appear in VM.Cards.
                            VM.Cards.Add(VM.FinishedCard);
                            VM.CardsGroup = new ObservableCollection<CardsGroupViewModel>(VM.Cards.GroupBy(i => i.Category).Select(g => new CardsGroupViewModel(g.Key, g)));
                            VM.SetCardsMargin(false); ListItems.SelectedItem = null;
                            QuickGroupORDiscardButton();
                        }
                        catch (Exception ex)
                        {
                            TraceLog("Error CSTRummyCardControl-CANCLEFINISHGAME  : " + ex.Message.ToString() + ex.StackTrace);
                        }
                        break;
                }
                currCardToPick = null;
            }
            catch (Exception ex)
            {
                TraceLog("Error ObjCardOperations_UpdateCardsOperations : " + ex.Message.ToString() + ex.StackTrace);
            }
        }
    }
}
