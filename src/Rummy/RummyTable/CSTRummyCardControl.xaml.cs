/*
 * Handles card actions on a rummy hand view: quick-grouping or discarding the selected cards,
 * picking from the open deck, and preparing hand data for finish, declare and drop actions. Each
 * action that changes VM.Cards then rebuilds VM.CardsGroup by grouping on Category and calls
 * SetCardsMargin so the layout matches the list. Results go out through SendCardActionstoView,
 * either as a two-item action array or as the group details from AllGroupsCardDetails. Exceptions
 * are written to TraceLog and not rethrown.
 */
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.RummyGameTable;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using static CallaLio.UtilityClasses.ModCommon;
using static CallaLio.UtilityClasses.CustomToast;
using static CallaLio.UtilityClasses.AnimationCLS;
namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class CSTRummyCardControl : ContentView
    {
        /// <summary>
        /// Reads VM.QuickGrplbltxt to choose between grouping and discarding, then recomputes group
        /// details and points and refreshes the button.
        /// </summary>
        private async void QuickGroupAndDiscardTapped(object s, System.EventArgs e)
        {
            try
            {
                // IsTap drops repeat taps; within this method it is reset only in the catch block.
                if (IsTap) return;
                IsTap = true;
                // The label texts are matched with their surrounding spaces, and grouping needs at
                // least two selected cards.
                if (VM.QuickGrplbltxt == " QUICK GROUP " && SelectedCards.Count > 1)
                {
                    // Renumbers the existing categories in grouping order, e.g. categories A, B, A
                    // give Group1 for both A cards and Group2 for B.
                    VM.CardsGroup = new ObservableCollection<CardsGroupViewModel>(VM.Cards.GroupBy(i => i.Category)
                        .Select(g => new CardsGroupViewModel(g.Key, g)));
                    int AddCategory = 1;
                    foreach (var grp in VM.CardsGroup)
                    {
                        foreach (var card in grp)
                        {
                            card.Category = "Group" + AddCategory;
                        }
                        AddCategory++;
                    }
                    // Equivalent to a count of at most five groups.
                    if ((VM.CardsGroup.Count < 5) || (VM.CardsGroup.Count == 5))
                    {
                        foreach (var item in SelectedCards)
                        {
                            if (VM.Cards.Contains(item))
                            {
                                VM.Cards.Remove(item);
                                item.IsSelectedCard = false;
                                item.SelectedImageOpacity = 1;
                                // With 3 groups the selected cards form Group4; with 5 groups they
                                // join Group5 instead of starting a sixth.
                                item.Category = "Group" + ((VM.CardsGroup.Count < 5) ? (VM.CardsGroup.Count + 1) : (VM.CardsGroup.Count));
                                // The card was just removed, so it is re-added at the end of
                                // VM.Cards with its new category unless a card with the same Id
                                // remains.
                                if (!VM.Cards.Any(c => c.Id == item.Id))
                                {
                                    VM.Cards.Add(item);
                                }
                            }
                        }
                    }
                    // Regrouping is needed so the moved cards appear as their own group.
                    VM.CardsGroup = new ObservableCollection<CardsGroupViewModel>(VM.Cards.GroupBy(i => i.Category)
                        .Select(g => new CardsGroupViewModel(g.Key, g)));
                    VM.SetCardsMargin(isLastRowShow: false);
                }
                if (VM.QuickGrplbltxt == " DISCARD " && SelectedCards.Count == 1)
                {
                    var id = SelectedCards[0].Id;
                    var CardValue = SelectedCards[0].Title;
                    // Splitting the title on "_" and ".png" leaves the card number as the second
                    // token, e.g. "c_23.png" gives "23".
                    var name = CardValue.Split(new string[] { "_", ".png" }, StringSplitOptions.RemoveEmptyEntries);
                    SendCardActionstoView(new string[] { "THROWNCARD", name[1] });
                    VM.Cards.Remove(SelectedCards[0]);
                    VM.CardsGroup = new ObservableCollection<CardsGroupViewModel>(VM.Cards.GroupBy(i => i.Category)
                        .Select(g => new CardsGroupViewModel(g.Key, g)));
                    VM.SetCardsMargin(isLastRowShow: false);
                    // Marks the discard as done and updates the DROP button state.
                    VM.IsCardDroped = true;
                    UpdateButtons("DROP", true);
                }
                // Runs after either branch, or neither, so points and group details are always
                // resent.
                var groupDetails = await VM.AllGroupsCardDetails();
                await VM.GetPoints(groupDetails);
                SendCardActionstoView(groupDetails);
                QuickGroupORDiscardButton();
                ListItems.SelectedItems = null;
            }
            catch(Exception Ex)
            {
                IsTap = false;
                TraceLog("Error QuickGroupAndDiscardTapped : " + Ex.Message+Ex.StackTrace);
            }
        }
        /// <summary>
        /// Plays the sound only when game sound is not muted, the table is open and the tab is
        /// active; it completes synchronously.
        /// </summary>
        public Task PlayGameTableSound(string SoundName)
        {
            try
            {
                if (SettingsImplementationChanges.IsMuteGameSound == false && ModCommon.IsGameTableOpen == true && IsGameTabActive==true)
                {
                    PlayGameSoundEffect(SoundName);
                }
            }
            catch(Exception Ex) {  TraceLog("Error PlayGameTableSound "+Ex.Message+Ex.StackTrace); }
            return Task.CompletedTask;
        }
        private async void OpenDecTap_Tapped(object s, System.EventArgs e)
        {
            try
            {
                // A hand of 14 or more cards must discard before picking.
                if (VM.Cards.Count < 14)
                {
                    if (!VM.IsCardPicked)
                    {
                        // The open deck's image source is split the same way as card titles to get
                        // its number.
                        var name = openDeck.Source.ToString().Split(new string[] { "_", ".png" }, StringSplitOptions.RemoveEmptyEntries);
                        sbyte x = Convert.ToSByte(VM.JokerCardNo);
                        byte RemainNo;
                        // Rank of the joker: x % 52 % 13, except a non-zero multiple of 52 gives
                        // 12, e.g. 15 gives 2 and 52 gives 12.
                        if (((x % 52) != 0) || x == 0)
                        {
                            RemainNo = Convert.ToByte((x % 52) % 13);
                        }
                        else
                        {
                            RemainNo = 12;
                        }
                        // Rejects a card whose number mod 13 matches that rank, or card 52; with
                        // joker 15, card 28 (28 % 13 = 2) is refused.
                        if (RemainNo == (Convert.ToInt32(name[1]) % 13) || Convert.ToInt32(name[1]) == 52)
                        {
                            LongMessage("You Can't Pick the Joker Card");
                        }
                        else
                        {
                            // Set before the awaited animation so taps during it cannot pick
                            // twice.
                            VM.IsCardPicked = true;
                            await Task.WhenAll(openDeck.ScaleTo(0.55, 50, Easing.CubicInOut),
                                          openDeck1.ScaleTo(0.55, 50, Easing.CubicInOut));
                            await Task.Delay(100);
                            await Task.WhenAll(openDeck1.ScaleTo(1, 50, Easing.CubicInOut),
                                         openDeck.ScaleTo(1, 50, Easing.CubicInOut));
                            // Requests the open-deck card; the hand itself is not changed here.
                            SendCardActionstoView(new string[] { "O", "REQCARD" });
                            VM.IsCardDroped = false;
                        }
                    }
                }
                else
                {
                    ShortMessage("Please DISCARD one card !!!");
                }
            }
            catch(Exception Ex) { TraceLog("Error OpenDecTap_Tapped : "+Ex.Message+Ex.StackTrace); }
        }
        /// <summary>
        /// Returns a value string and the group details for the given action; an unrecognised
        /// action yields an empty string and an empty array.
        /// </summary>
        public async Task<(string,string[])> CardOperations(string ActionType)
        {
            try
            {
                string StringValue=String.Empty;
                string[] StringArray =new string[0];
                if (ActionType == "FINISH")
                {
                    string cardValue = String.Empty;
                    // Only with exactly one selected card is it removed and kept as FinishedCard;
                    // otherwise the value stays empty.
                    if (SelectedCards.Count == 1)
                    {
                        var id = SelectedCards[0].Id;
                        string Title = SelectedCards[0].Title;
                        cardValue = Title;
                        VM.FinishedCard = SelectedCards[0];
                        VM.Cards.Remove(SelectedCards[0]);
                        VM.CardsGroup = new ObservableCollection<CardsGroupViewModel>(VM.Cards.GroupBy(i => i.Category)
                        .Select(g => new CardsGroupViewModel(g.Key, g)));
                        VM.SetCardsMargin(isLastRowShow: false);
                    }
                    StringValue = cardValue;
                    StringArray = await VM.AllGroupsCardDetails();
                }
                else if (ActionType == "DECLARE")
                {
                    StringArray = await VM.AllGroupsCardDetails();
                    // For DECLARE the value is the points total as text, and all buttons are
                    // updated with an empty name and false.
                    StringValue = (await VM.GetPoints(StringArray)).ToString();
                    UpdateButtons("", false);
                }
                else if (ActionType == "CARDTODROPFINISH")
                {
                    StringValue = "";
                    StringArray = await VM.AllGroupsCardDetails();
                    UpdateButtons("DECLARE", true);
                }
                else if (ActionType == "DROP")
                {
                    // DROP shows the main grid and card set but disables the grid.
                    VM.IsVisibleMainGrid = true;
                    VM.IsEnableMainGrid = false;
                    VM.StkCardSETIsVisible = true;
                    UpdateButtons("DROP", false);
                    StringValue = "";
                    StringArray = await VM.AllGroupsCardDetails();
                }
               return (StringValue,StringArray);
            }
            catch (Exception Ex) { TraceLog("Error CardOperations "+ActionType+" : "+Ex.Message+Ex.StackTrace);
                // Callers get (null, null) on any failure and must check for it.
                return (null, null);
            }
        }        
    }
}
