/*
 * Rebuilds the player's hand from an array of comma-separated card-number strings, one string per
 * group, skipping any entry that contains "GROUP". On the main thread it clears and refills the
 * flat card list, regroups it into the grouped collection, reapplies margins and visibility flags,
 * then recalculates points. When it is this player's turn and the hand holds more than 13 cards,
 * it marks a card as picked. Exceptions are logged rather than rethrown.
 */
using CallaLio.UtilityClasses;
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class CSTRummyCardControl : ContentView
    {
        /// <summary>
        /// Registers a one-way bindable property named ContextClickPosition of type Point with a
        /// null default.
        /// </summary>
        public static readonly BindableProperty ContextClickPositionProperty = BindableProperty.Create("ContextClickPosition", typeof(Point), typeof(CSTRummyCardControl), null, BindingMode.OneWay, null, null, null, null);
        public async Task SetGroupCards(string[] obj)
        {
            try
            {
                // Both button updates run on the caller's thread, before the main-thread rebuild
                // starts.
                UpdateButtons("", false);
                UpdateButtons("DROPCHECK", false);
                await Device.InvokeOnMainThreadAsync(async () =>
                                    {
                                        VM.CardsGroup.Clear();
                                        VM.Cards.Clear();
                                        // p is a running card Id across all groups and k is the
                                        // group number; for input {"5,6,7","GROUP","20,21"} cards
                                        // get Ids 1-3 in Group1 and Ids 4-5 in Group2, because the
                                        // GROUP entry advances neither counter.
                                        int p = 1;
                                        int k = 1;
                                        foreach (var item in obj)
                                        {
                                            if (!item.Contains("GROUP"))
                                            {
                                                foreach (var c in item.Split(',').ToArray())
                                                {
                                                    bool isjoker = false;
                                                    // The joker test compares the card number modulo 13,
                                                    // so with a joker value of 5 both 5 and 18 are
                                                    // flagged. A non-numeric token makes Convert.ToInt32
                                                    // throw, which reaches the outer catch and leaves
                                                    // Cards partly filled.
                                                    if (VM.CurrentJokerCardForAllShapes == (Convert.ToInt32(c) % 13))
                                                    {
                                                        isjoker = true;
                                                    }
                                                    string cname = ModCommon.GetRummyDeckCard(Convert.ToInt32(c));
                                                    VM.Cards.Add(new ViewModels.RummyGameTable.CardViewModel()
                                                    {
                                                        Id = p,
                                                        Category = "Group" + k.ToString(),
                                                        Title = cname,
                                                        Mar = new Thickness(0, 0, 0, 0),
                                                        IsTimedOutCard = false,
                                                        IsSelectedCard = false,
                                                        SelectedImageOpacity = 1,
                                                        IsVisibleJokerCard = isjoker
                                                    });
                                                    p++;
                                                }
                                                k++;
                                            }
                                        }
                                        // Grouping by the Category string keeps the groups in
                                        // first-appearance order, so they follow the input order
                                        // Group1, Group2 and so on, and each group keeps its cards
                                        // in input order.
                                        VM.CardsGroup = new ObservableCollection<ViewModels.RummyGameTable.CardsGroupViewModel>((from i in VM.Cards
                                                                                                                                 group i by i.Category into g
                                                                                                                                 select new ViewModels.RummyGameTable.CardsGroupViewModel(g.Key, g)));
                                        // Margins are set only after the grouped collection is
                                        // rebuilt.
                                        VM.SetCardsMargin(false);
                                        ListItems.IsVisible = true;
                                        ListItems.IsEnabled = false;
                                        VM.IsVisibleMainGrid = true;
                                        VM.IsEnableMainGrid = true;
                                        VM.IsAddNewGroup = false;
                                        VM.StkCardSETIsVisible = true;
                                        try
                                        {
                                            // Points come from the details of all groups; a
                                            // failure here is only logged, so the visibility and
                                            // turn handling below still run.
                                            await VM.GetPoints(await VM.AllGroupsCardDetails());
                                        }
                                        catch (Exception ex)
                                        {
                                            ModCommon.TraceLog("ExcePtion On Points Calculation : " + ex.StackTrace);
                                        }
                                        if (IsMyTurn)
                                        {
                                            // More than 13 cards means the player holds an extra
                                            // card, for example 14 after a draw; the flag is only
                                            // ever set to true here, never cleared.
                                            if (VM.Cards.Count > 13)
                                            {
                                                VM.IsCardPicked = true;
                                            }
                                        }
                                    });
            }
            catch (Exception ex)
            {
                // Logs the message and stack trace; the method then completes normally, so callers
                // never see the exception.
                ModCommon.TraceLog("Error CSTRummyCardControl-GROUP  : " + ex.Message.ToString() + ex.StackTrace);
            }
        }
    }
}
