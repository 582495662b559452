/*
 * Rebuilds the player's hand from a colon-separated list of card numbers, sorts each card into one
 * of four groups by numeric range, and then refreshes the grouping, points and action buttons. The
 * selection logic decides whether the shared quick-group/discard button appears, and in which
 * form, based on how many cards are selected, whose turn it is and the hand size. SetButton
 * recolours and relabels that button and toggles the other action buttons. State is shared through
 * VM, SelectedCards, IsMyTurn and IsTap, and all hand rebuilding runs on the main thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.ViewModels.RummyGameTable;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels;
using TouchEffect;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class CSTRummyCardControl : ContentView
    {
        /// <summary>
        /// Only obj[1] is read, as card numbers separated by ':'. The whole rebuild is awaited on
        /// the main thread because it replaces bound collections. Any exception, including a
        /// non-numeric item failing Convert.ToInt32 partway through, ends up in the outer catch and
        /// is only logged.
        /// </summary>
        private async Task AnimateCards(string[] obj)
        {
            try
            {
                IsSubmitCards = false;
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    // Both collections are emptied so the hand is rebuilt from scratch rather than
                    // merged with the previous deal.
                    VM.CardsGroup.Clear();
                    VM.Cards.Clear();

                    string[] CardsCSTList = obj[1].Split(':').ToArray();
                    // Ids are 1-based positions in the received order, assigned before the range
                    // checks.
                    int i = 1;

                    foreach (var item in CardsCSTList)
                    {

                        int CardNumber = Convert.ToInt32(item);


                        bool IsJoker = false;
                        // A card is marked as a joker by rank alone, so the same rank in every
                        // range is flagged. For example, with a joker value of 1, cards 1, 14, 27
                        // and 40 all match. Card 52 gives 52 % 13 = 0.
                        if (VM.CurrentJokerCardForAllShapes == CardNumber % 13)
                        {
                            IsJoker = true;
                        }
                        string CardCategory = ModCommon.GetRummyDeckCard(Convert.ToInt32(item));

                        // The ranges are 0–12 for Group1, 13–25 for Group2, 26–38 for Group3 and
                        // 39–52 for Group4, which holds 14 values. A number outside 0–52 adds no
                        // card, but i still advances, leaving a gap in the Ids.
                        if (CardNumber >= 0 && CardNumber <= 12)
                        {
                            VM.Cards.Add(new CardViewModel() { Id = i, Category = "Group1", Title = CardCategory, Mar = new Thickness(0, 0, 0, 0), IsTimedOutCard = false, IsSelectedCard = false, SelectedImageOpacity = 1, IsVisibleJokerCard = IsJoker });
                        }

                        if (CardNumber >= 13 && CardNumber <= 25)
                        {
                            VM.Cards.Add(new CardViewModel() { Id = i, Category = "Group2", Title = CardCategory, Mar = new Thickness(0, 0, 0, 0), IsTimedOutCard = false, IsSelectedCard = false, SelectedImageOpacity = 1, IsVisibleJokerCard = IsJoker });
                        }

                        if (CardNumber >= 26 && CardNumber <= 38)
                        {
                            VM.Cards.Add(new CardViewModel() { Id = i, Category = "Group3", Title = CardCategory, Mar = new Thickness(0, 0, 0, 0), IsTimedOutCard = false, IsSelectedCard = false, SelectedImageOpacity = 1, IsVisibleJokerCard = IsJoker });
                        }

                        if (CardNumber >= 39 && CardNumber <= 52)
                        {
                            VM.Cards.Add(new CardViewModel() { Id = i, Category = "Group4", Title = CardCategory, Mar = new Thickness(0, 0, 0, 0), IsTimedOutCard = false, IsSelectedCard = false, SelectedImageOpacity = 1, IsVisibleJokerCard = IsJoker });
                        }
                        i = i + 1;
                    }

                    // GroupBy keeps the order in which each category first appears, so groups
                    // follow the order of the dealt cards, not Group1 to Group4.
                    VM.CardsGroup = new ObservableCollection<CardsGroupViewModel>(VM.Cards.GroupBy(c => c.Category).Select(g => new CardsGroupViewModel(g.Key, g)));

                    VM.SetCardsMargin(false);
                    await PlayGameTableSound("DealCard");

                    var animation = new Animation();
                    // Button visibility is recalculated only while the declare popup is hidden, so
                    // an open declare screen keeps its buttons.
                    if (!VM.ShowDeclarePopUpISVisible)
                    {
                        QuickGroupORDiscardButton();
                        VM.IsAddNewGroup = false;
                    }


                    string[] Result =  new string[]{ };
                    // The same group details feed both the view update and the points calculation.
                    Result = await VM.AllGroupsCardDetails();
                    SendCardActionstoView(Result);
                    // A points failure is logged separately so the DROP button below is still
                    // updated.
                    try
                    {
                        await VM.GetPoints(Result);
                    }
                    catch (Exception Ex)
                    {
                        ModCommon.TraceLog("ExcePtion On Points Calculation : " + Ex.StackTrace);

                    }

                    UpdateButtons("DROP", true);

                });
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error CSTRummyCardControl-CARDS  : " + Ex.Message.ToString() + Ex.StackTrace);

            }

        }

        /// <summary>
        /// CARDS SELECTION FROM CAROUSAL : QUICK GROUP / DISCARD BUTTONS VISIBILITY
        /// 1. ONE CARD SELECTED ON A FULL HAND DURING MY TURN ---> DISCARD
        /// 2. MORE THAN ONE CARD SELECTED ---> QUICK GROUP
        /// 3. IF NONE OF CARD IS SELECTED IN THE DECK ---> HIDE QUICK GROUP BTN
        /// </summary>
        private async void QuickGroupORDiscardButton()
        {
            try
            {
                double ClickedPositionX = ContextClickPosition.X;
                // SelectedCards is rebuilt from each card's IsSelectedCard flag, so it always
                // mirrors the current hand.
                VM.QuickGrpLocationX = 0;
                SelectedCards.Clear();
                foreach (CardViewModel Item in VM.Cards)
                {
                    if (Item.IsSelectedCard == true)
                        SelectedCards.Add(Item);
                }
                VM.QuickGrpISVisible = false;
                if (IsMyTurn)
                {
                    // Two or more selected cards give QUICK GROUP on either player's turn.
                    if (SelectedCards.Count > 1)
                    {
                        SetButton(false);
                        VM.QuickGrpISVisible = true;
                    }
                    else if (SelectedCards.Count == 1)
                    {
                        // DISCARD is offered only on my turn when the hand holds at least 14
                        // cards. With fewer cards, a single selection hides the button.
                        if (VM.Cards.Count < 14)
                        {
                            VM.QuickGrplbltxt = "";
                            VM.QuickGrpISVisible = false;

                            if (!VM.ShowDeclarePopUpISVisible)
                            {
                                UpdateButtons("", false);
                            }
                        }
                        else
                        {
                            SetButton(true);
                            VM.QuickGrpISVisible = true;

                            // change the opacity for seelcted cards
                            foreach (CardViewModel ChangeOpacity in SelectedCards)
                            {
                                // The card chosen for discard is dimmed to 0.7 opacity. Nothing in
                                // this method resets the opacity when the selection changes.
                                ChangeOpacity.SelectedImageOpacity = 0.7;
                            }
                        }
                    }
                    else
                    {
                        if (!VM.ShowDeclarePopUpISVisible)
                        {
                            UpdateButtons("", false);
                        }
                    }
                }
                else
                {
                    if (SelectedCards.Count > 1)
                    {
                        SetButton(false);
                        VM.QuickGrpISVisible = true;
                    }
                    else
                    {
                        VM.QuickGrplbltxt = "";
                        VM.QuickGrpISVisible = false;
                        if (!VM.ShowDeclarePopUpISVisible)
                        {
                            UpdateButtons("", false);
                        }

                    }
                }

                // The tap flag and the add-new-group flag are cleared after every recalculation.
                IsTap = false;

                VM.IsAddNewGroup = false;

            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error QuickGroupORDiscardButton : " + Ex.Message.ToString() + Ex.StackTrace);
            }
        }

        /// <summary>
        /// false gives a purple QUICK GROUP that clears the other action buttons unless the declare
        /// popup is open. true gives a red DISCARD and enables FINISH.
        /// </summary>
        private async void SetButton(bool IsDiscard)
        {
            try
            {
                if (IsDiscard == false)
                {
                    QuickGroup_OR_Discard.BackgroundColor = Xamarin.Forms.Color.FromHex("#6202F2");
                    VM.QuickGrplbltxt = " QUICK GROUP ";
                    VM.QuickGrplblISVisible = true;

                    // Clearing the buttons is skipped while declaring so the declare flow's
                    // buttons stay in place.
                    if (!VM.ShowDeclarePopUpISVisible)
                        UpdateButtons("", false);
                }
                else
                {
                    QuickGroup_OR_Discard.BackgroundColor = Xamarin.Forms.Color.FromHex("#BE3F46");
                    VM.QuickGrplbltxt = " DISCARD ";
                    VM.QuickGrplblISVisible = true;

                    // FINISH is enabled unconditionally in discard mode, because discarding is
                    // where the turn can end.
                    UpdateButtons("FINISH", true);
                }

            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error SetButton : " + Ex.Message.ToString() + Ex.StackTrace);

            }
        }

        DataTemplate LoadDataTemplate()
        {
            // Each item renders as a transparent ContentView holding a single-space transparent
            // label, so it takes up space but shows nothing visible.
            return new DataTemplate(() =>
            {
                var tempCordsTable = new ContentView { BackgroundColor = Color.Transparent };
                var plLabel = new Label { Text = " ", TextColor = Color.Transparent };
                tempCordsTable.Content = plLabel;


                return tempCordsTable;


            });
        }
    }
}
