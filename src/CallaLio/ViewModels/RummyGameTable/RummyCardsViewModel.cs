/*
 * Keeps the rummy hand as the flat Cards list, with each card tagged by its Category. Regroup
 * rebuilds CardsGroup from that list, resets the margins, serialises the groups, scores them and
 * sends both the points and the groups through SendCardActions. Dragging works in two steps:
 * ItemDraggedCommand records DraggedCard, then one of the drop commands moves, discards or marks
 * that card and clears it. Drawing and timing out add or remove cards by image name and also end
 * in Regroup. The static rule methods decode card numbers into suit and rank and compute points
 * with the wild rank from CurrentJokerCardForAllShapes.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CallaLio.ViewModels.RummyGameTable
{
    /// <summary>
    /// The hand of the rummy card control: the cards and their groups, the decks, the joker and
    /// the points. Card n has suit n/13 and rank n%13 (0 the ace); 52 is the printed joker.
    /// </summary>
    public class RummyCardsViewModel : ChangePropertyClass
    {
        /// <summary>Card actions for the table (REQCARD, THROWNCARD, the groups, POINT).</summary>
        public Action<string[]> SendCardActions;
        /// <summary>Raised when a drag changes which cards are picked.</summary>
        public Action SelectionChanged;
        /// <summary>
        /// Set by ItemDraggedCommand and cleared by each drop handler that uses it, so a drop with
        /// no drag before it does nothing.
        /// </summary>
        CardViewModel DraggedCard;

        public ObservableCollection<CardViewModel> Cards { get; } = new ObservableCollection<CardViewModel>();

        ObservableCollection<CardsGroupViewModel> _CardsGroup = new ObservableCollection<CardsGroupViewModel>();
        public ObservableCollection<CardsGroupViewModel> CardsGroup
        {
            get => _CardsGroup;
            // A null assignment becomes an empty collection, so the loops over CardsGroup never
            // meet null.
            set => SetProperty(ref _CardsGroup, value ?? new ObservableCollection<CardsGroupViewModel>());
        }

        object _SelectedCard;
        /// <summary>The card last picked in the hand (the control marks it picked or puts it back).</summary>
        public object SelectedCard
        {
            get => _SelectedCard;
            set => SetProperty(ref _SelectedCard, value);
        }

        public CardViewModel FinishedCard { get; set; }
        public int JokerCardNo { get; set; }
        public sbyte JokerCardInBytes { get; set; }
        /// <summary>
        /// The wild rank, from 0 to 12, compared with card % 13. For example, 5 makes cards 5, 18,
        /// 31 and 44 wild, along with 52.
        /// </summary>
        public int CurrentJokerCardForAllShapes { get; set; }
        public bool IsCardDroped { get; set; }
        /// <summary>
        /// CloseDeckTap and PlayerCardRequest set this flag to true, and while it is true
        /// CloseDeckTap sends no further request.
        /// </summary>
        public bool IsCardPicked { get; set; }

        string _QuickGrplbltxt = "";
        public string QuickGrplbltxt { get => _QuickGrplbltxt; set => SetProperty(ref _QuickGrplbltxt, value); }
        bool _QuickGrpISVisible;
        public bool QuickGrpISVisible { get => _QuickGrpISVisible; set => SetProperty(ref _QuickGrpISVisible, value); }
        bool _QuickGrplblISVisible;
        public bool QuickGrplblISVisible { get => _QuickGrplblISVisible; set => SetProperty(ref _QuickGrplblISVisible, value); }
        double _QuickGrpLocationX;
        public double QuickGrpLocationX { get => _QuickGrpLocationX; set => SetProperty(ref _QuickGrpLocationX, value); }
        bool _IsVisibleMainGrid;
        public bool IsVisibleMainGrid { get => _IsVisibleMainGrid; set => SetProperty(ref _IsVisibleMainGrid, value); }
        bool _IsEnableMainGrid = true;
        public bool IsEnableMainGrid { get => _IsEnableMainGrid; set => SetProperty(ref _IsEnableMainGrid, value); }
        bool _StkCardSETIsVisible;
        public bool StkCardSETIsVisible { get => _StkCardSETIsVisible; set => SetProperty(ref _StkCardSETIsVisible, value); }
        bool _WaitForDeclareISVisible;
        public bool WaitForDeclareISVisible { get => _WaitForDeclareISVisible; set => SetProperty(ref _WaitForDeclareISVisible, value); }
        string _WaitForDeclaretxt;
        public string WaitForDeclaretxt { get => _WaitForDeclaretxt; set => SetProperty(ref _WaitForDeclaretxt, value); }
        bool _ShowBackgroundPopUpISVisible;
        public bool ShowBackgroundPopUpISVisible { get => _ShowBackgroundPopUpISVisible; set => SetProperty(ref _ShowBackgroundPopUpISVisible, value); }
        bool _ShowDeclarePopUpISVisible;
        public bool ShowDeclarePopUpISVisible { get => _ShowDeclarePopUpISVisible; set => SetProperty(ref _ShowDeclarePopUpISVisible, value); }
        bool _DeclarePopupISVisible;
        public bool DeclarePopupISVisible { get => _DeclarePopupISVisible; set => SetProperty(ref _DeclarePopupISVisible, value); }
        bool _IsAddNewGroup;
        public bool IsAddNewGroup { get => _IsAddNewGroup; set => SetProperty(ref _IsAddNewGroup, value); }
        bool _IsVisibleCloseDeckJoker;
        public bool IsVisibleCloseDeckJoker { get => _IsVisibleCloseDeckJoker; set => SetProperty(ref _IsVisibleCloseDeckJoker, value); }
        bool _IsVisibleOpenDeckJoker;
        public bool IsVisibleOpenDeckJoker { get => _IsVisibleOpenDeckJoker; set => SetProperty(ref _IsVisibleOpenDeckJoker, value); }
        bool _RoundStartPopuptxtISVisible;
        public bool RoundStartPopuptxtISVisible { get => _RoundStartPopuptxtISVisible; set => SetProperty(ref _RoundStartPopuptxtISVisible, value); }
        string _RoundStartPopuptxt;
        public string RoundStartPopuptxt { get => _RoundStartPopuptxt; set => SetProperty(ref _RoundStartPopuptxt, value); }
        int _GameStartTimer;
        public int GameStartTimer { get => _GameStartTimer; set => SetProperty(ref _GameStartTimer, value); }
        string _OpenDeckSource;
        public string OpenDeckSource { get => _OpenDeckSource; set => SetProperty(ref _OpenDeckSource, value); }
        string _OpenDeckSource1;
        public string OpenDeckSource1 { get => _OpenDeckSource1; set => SetProperty(ref _OpenDeckSource1, value); }

        public ICommand ICloseDeckTapCommand { get; }
        public ICommand IOpenDickAddCommand { get; }
        public ICommand IFinishCardDropCommand { get; }
        public ICommand IGroupAddCommand { get; }
        public ICommand ItemDraggedCommand { get; }
        public ICommand ItemDraggedOverCommand { get; }
        public ICommand ItemDroppedCommand { get; }

        public RummyCardsViewModel()
        {
            ICloseDeckTapCommand = new Command(CloseDeckTap);
            // Dragging shows the new-group target through IsAddNewGroup, and every drop handler
            // hides it again.
            ItemDraggedCommand = new Command<CardViewModel>(card => { DraggedCard = card; IsAddNewGroup = true; });
            ItemDraggedOverCommand = new Command<CardViewModel>(card => { });
            ItemDroppedCommand = new Command<CardViewModel>(DropOnCard);
            IGroupAddCommand = new Command(DropOnNewGroup);
            IOpenDickAddCommand = new Command(DropOnOpenDeck);
            IFinishCardDropCommand = new Command(DropOnFinishSlot);
        }

        /// <summary>A tap on the closed deck: as a tap on the open deck, for "C".</summary>
        void CloseDeckTap()
        {
            try
            {
                // Below 14 cards the player may draw, sending {"C", "REQCARD"} once while
                // IsCardPicked is false. At 14 cards a discard must come first.
                if (Cards.Count < 14)
                {
                    if (!IsCardPicked)
                    {
                        IsCardPicked = true;
                        SendCardActions?.Invoke(new string[] { "C", "REQCARD" });
                        IsCardDroped = false;
                    }
                }
                else
                {
                    CustomToast.ShortMessage("Please DISCARD one card !!!");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RummyCardsViewModel-CloseDeckTap " + ex.Message);
            }
        }

        async void DropOnCard(CardViewModel target)
        {
            try
            {
                IsAddNewGroup = false;
                if (DraggedCard == null || target == null || DraggedCard == target)
                    return;
                // The card is removed before IndexOf, so it lands just before the target. With A,
                // B, C, D and D dropped on B, removing D leaves B at index 1, and the result is A,
                // D, B, C.
                Cards.Remove(DraggedCard);
                // Taking the target's Category makes Regroup put the card in the target's group.
                DraggedCard.Category = target.Category;
                Cards.Insert(Cards.IndexOf(target), DraggedCard);
                DraggedCard = null;
                await Regroup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RummyCardsViewModel-DropOnCard " + ex.Message);
            }
        }

        async void DropOnNewGroup()
        {
            try
            {
                IsAddNewGroup = false;
                // Allows at most six groups. The count is taken before Regroup, so with three
                // groups the card goes to "Group4".
                if (DraggedCard == null || CardsGroup.Count >= 6)
                    return;
                Cards.Remove(DraggedCard);
                DraggedCard.Category = "Group" + (CardsGroup.Count + 1);
                Cards.Add(DraggedCard);
                DraggedCard = null;
                await Regroup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RummyCardsViewModel-DropOnNewGroup " + ex.Message);
            }
        }

        /// <summary>A card dropped on the open deck is discarded, as DISCARD does.</summary>
        async void DropOnOpenDeck()
        {
            try
            {
                IsAddNewGroup = false;
                // Works only with 14 cards. The card number is sent before the card is removed
                // from the hand.
                if (DraggedCard == null || Cards.Count < 14)
                    return;
                SendCardActions?.Invoke(new string[] { "THROWNCARD", DraggedCard.CardNumber.ToString() });
                Cards.Remove(DraggedCard);
                DraggedCard = null;
                IsCardDroped = true;
                await Regroup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RummyCardsViewModel-DropOnOpenDeck " + ex.Message);
            }
        }

        /// <summary>A card dropped on the finish slot becomes the one picked card, for FINISH.</summary>
        void DropOnFinishSlot()
        {
            IsAddNewGroup = false;
            if (DraggedCard == null)
                return;
            // Leaves exactly one card selected and resets every opacity. Nothing is sent from
            // here; SelectionChanged lets the owner act.
            foreach (var card in Cards)
            {
                card.IsSelectedCard = card == DraggedCard;
                card.SelectedImageOpacity = 1;
            }
            DraggedCard = null;
            SelectionChanged?.Invoke();
        }

        async Task Regroup()
        {
            // GroupBy keeps groups in the order their Category first appears in Cards, and keeps
            // cards in Cards order, so Cards order drives the display.
            CardsGroup = new ObservableCollection<CardsGroupViewModel>(Cards.GroupBy(c => c.Category).Select(g => new CardsGroupViewModel(g.Key, g)));
            SetCardsMargin(false);
            var groups = await AllGroupsCardDetails();
            await GetPoints(groups);
            // Sends the POINT message before the group list, because GetPoints sends it during the
            // await above.
            SendCardActions?.Invoke(groups);
        }

        /// <summary>Cards in a group overlap, the last one of a group leaves a gap.</summary>
        public void SetCardsMargin(bool isLastRowShow)
        {
            foreach (var group in CardsGroup)
                for (int i = 0; i < group.Count; i++)
                    group[i].Mar = i == group.Count - 1 ? new Thickness(0, 0, 10, 0) : new Thickness(0, 0, -12, 0);
        }

        /// <summary>A drawn card joins the last group of the hand.</summary>
        public async Task PlayerCardRequest(string img)
        {
            try
            {
                var card = new CardViewModel
                {
                    Id = Cards.Count == 0 ? 1 : Cards.Max(c => c.Id) + 1,
                    Category = CardsGroup.LastOrDefault()?.Category ?? "Group1",
                    Title = img,
                    SelectedImageOpacity = 1
                };
                // The image name must follow the "{deck}_{n}.png" shape, or CardNumber throws and
                // the card is not added.
                card.IsVisibleJokerCard = IsWild(card.CardNumber, CurrentJokerCardForAllShapes);
                Cards.Add(card);
                IsCardPicked = true;
                await Regroup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RummyCardsViewModel-PlayerCardRequest " + ex.Message);
            }
        }

        public async void RemoveTimedoutCard(string img)
        {
            try
            {
                // Removes the last card with that image, and calls Regroup only if such a card
                // exists.
                var card = Cards.LastOrDefault(c => c.Title == img);
                if (card != null)
                {
                    Cards.Remove(card);
                    await Regroup();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RummyCardsViewModel-RemoveTimedoutCard " + ex.Message);
            }
        }

        /// <summary>"ISActive", then each group's card numbers followed by "|".</summary>
        public Task<string[]> AllGroupsCardDetails()
        {
            // Example: groups [3, 4, 5] and [13, 26] give "ISActive", "3", "4", "5", "|", "13",
            // "26", "|". Empty groups are skipped, and ToList copies each collection before it is
            // enumerated.
            var details = new List<string> { "ISActive" };
            foreach (var group in CardsGroup.ToList())
            {
                if (group.Count == 0)
                    continue;
                foreach (var card in group.ToList())
                    details.Add(card.CardNumber.ToString());
                details.Add("|");
            }
            return Task.FromResult(details.ToArray());
        }

        /// <summary>The hand's points by the game server's rule; shows them as {"POINT", n}.</summary>
        public Task<int> GetPoints(string[] groupDetails)
        {
            var groups = new List<List<int>>();
            var current = new List<int>();
            // Reverses AllGroupsCardDetails. "ISActive" is not an integer, so it is skipped, and
            // each "|" closes a group. Repeated bars add no empty group, and trailing numbers form
            // a last group without a bar.
            foreach (var token in groupDetails)
            {
                if (token == "|")
                {
                    if (current.Count > 0)
                        groups.Add(current);
                    current = new List<int>();
                }
                else if (int.TryParse(token, out int n))
                {
                    current.Add(n);
                }
            }
            if (current.Count > 0)
                groups.Add(current);
            int points = HandPoints(groups, CurrentJokerCardForAllShapes);
            SendCardActions?.Invoke(new string[] { "POINT", points.ToString() });
            return Task.FromResult(points);
        }

        #region The rule (as GameServer's)
        /// <summary>
        /// 52 is always wild. Otherwise a card is wild when its rank equals the joker rank, so rank
        /// 0 makes the aces wild.
        /// </summary>
        public static bool IsWild(int card, int jokerRank) => card == 52 || card % 13 == jokerRank;

        static int CardValue(int card, int jokerRank)
        {
            if (IsWild(card, jokerRank))
                return 0;
            int rank = card % 13;
            // Ace (rank 0) and ranks 10 to 12 count 10, and other cards count rank + 1. Card 14
            // (rank 1) counts 2, card 22 (rank 9) counts 10, and wild cards count 0.
            return rank == 0 || rank >= 10 ? 10 : rank + 1;
        }

        static bool IsSet(List<int> cards, int jokerRank)
        {
            if (cards.Count < 3 || cards.Count > 4)
                return false;
            var naturals = cards.Where(c => !IsWild(c, jokerRank)).ToList();
            // Three or four cards qualify when every natural card has the same rank and a
            // different suit, and wild cards fill the rest. With joker rank 5, [0, 13, 52] is a
            // set.
            return naturals.Select(c => c % 13).Distinct().Count() <= 1 && naturals.Select(c => c / 13).Distinct().Count() == naturals.Count;
        }

        static bool IsRun(List<int> cards, int jokerRank, bool allowWild)
        {
            if (cards.Count < 3 || cards.Count > 13)
                return false;
            // A pure run (allowWild false) counts every card at face value, so the printed joker
            // 52 fails the check below.
            var naturals = allowWild ? cards.Where(c => !IsWild(c, jokerRank)).ToList() : cards.ToList();
            int wilds = cards.Count - naturals.Count;
            if (naturals.Any(c => c == 52) || naturals.Select(c => c / 13).Distinct().Count() > 1)
                return false;
            if (naturals.Count == 0)
                return true;
            foreach (bool aceHigh in new[] { false, true })
            {
                // Tries the ace as rank 0 and then as 13. [11, 12, 0] leaves 10 gaps with the ace
                // low but none with the ace high, so it is a run. [2, 4] plus one wild leaves 1
                // gap, which the wild fills.
                var ranks = naturals.Select(c => aceHigh && c % 13 == 0 ? 13 : c % 13).ToList();
                if (ranks.Distinct().Count() != ranks.Count)
                    continue;
                int gaps = ranks.Max() - ranks.Min() + 1 - ranks.Count;
                if (gaps <= wilds)
                    return true;
            }
            return false;
        }

        /// <summary>Points of a hand: the cards outside valid groups, or all of them with no pure run; at most 80.</summary>
        public static int HandPoints(List<List<int>> groups, int jokerRank)
        {
            // Example with joker rank 5: [0, 1, 2] is a pure run, [13, 26, 39] is a set and [7, 8]
            // is invalid, giving 8 + 9 = 17 points. Without the pure run, every card counts: 15 +
            // 30 + 17 = 62.
            bool pureRun = groups.Any(g => IsRun(g, jokerRank, false));
            int points = 0;
            foreach (var group in groups)
                if (!pureRun || !(IsRun(group, jokerRank, true) || IsSet(group, jokerRank)))
                    points += group.Sum(c => CardValue(c, jokerRank));
            return Math.Min(points, 80);
        }
        #endregion
    }
}
