/*
 * Checks the poker table pages and popups. Most tests log alice in, then open a page by name,
 * build and push one with PopupNavigation, or send the app's MessagingCenter messages, and read
 * the resulting controls on the main thread. The CreditForm tests record the commands a form
 * raises through its PopupCommand event instead of acting on them. Static values in
 * SettingsImplementationChanges are set before a popup opens and read back after it closes.
 * ElementTree adds a depth-first search over logical children for controls that have no name.
 */
using AndroidHost;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.GameTables;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using CallaLio.Views.CommanPages;
using CallaLio.Views.GameTables;
using CallaLio.Views.GameTables.SubViews;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace CallaLio.Tests
{
    [Collection("phone")]
    public class PokerTableTests
    {
        readonly PhoneFixture Fixture;
        public PokerTableTests(PhoneFixture fixture) { Fixture = fixture; }

        /// <summary>Logs alice in and closes the notifications a real-money player sees first.</summary>
        Phone LogIn()
        {
            var phone = Fixture.LogIn();
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners"));
            phone.Back();
            // Waiting for an empty popup stack means each test's own popup is the only one pushed.
            Assert.True(phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
            return phone;
        }

        [Fact]
        public void OpenAPokerRingTable()
        {
            // Calls Fixture.LogIn directly: the table is requested before the notifications popup
            // appears, and GameTable comes on top only after Back closes that popup.
            var phone = Fixture.LogIn();
            var row = new Table { tableid = 12, TableName = "Ring 12", Blinds = 10 };
            // Called on the main thread with a minimal row for table 12, as a list pick would
            // supply one.
            phone.Main.Invoke(() => ModCommon.ImplemultiTable.NotifyMultiGameTableControl(row));

            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners"));
            phone.Back();
            Assert.True(phone.WaitFor(() => phone.TopPage is GameTable));
            var grid = phone.Main.Invoke(() => ((GameTable)phone.TopPage).Content as Grid);
            var vm = phone.Main.Invoke(() => (GameTablesViewModel)grid.BindingContext);
            Assert.Equal(12, vm.tableid);
            // The table grid is expected to hold 10 Image children, each at opacity 0 and each
            // showing the view model's TableDealCard file.
            var cards = phone.Main.Invoke(() => grid.Children.OfType<Image>().ToList());
            Assert.Equal(10, cards.Count);
            Assert.All(cards, card => Assert.Equal(0, card.Opacity));
            Assert.All(cards, card => Assert.Equal(vm.TableDealCard, phone.Main.Invoke(() => (card.Source as FileImageSource)?.File)));
        }

        [Fact]
        public void HandRankings()
        {
            var phone = LogIn();
            phone.Open("HandRankingsPage");
            var list = phone.Main.Invoke(() => phone.TopPage.FindByName<CollectionView>("HandRankingList"));
            // The ranking list loads after the page appears, so the count of 10 is polled; its
            // first entry must be Royal Flush.
            Assert.True(phone.WaitFor(() => list.ItemsSource?.Cast<HandRanking>().Count() == 10));
            Assert.Equal("Royal Flush", phone.Main.Invoke(() => list.ItemsSource.Cast<HandRanking>().First().HandRankingTitle));
            phone.Tap("ImgClosePopup");
            Assert.True(phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
        }

        [Fact]
        public void SitOutOnACallTimeTable()
        {
            var phone = LogIn();
            // The flag is static and set before the popup opens, so the test can see Cancel clear
            // it.
            SettingsImplementationChanges.IsPlayerSitOnCallTimeTable = true;
            phone.Open("SittingOutPopup");
            phone.Tap("Cancel");
            Assert.False(SettingsImplementationChanges.IsPlayerSitOnCallTimeTable);
            Assert.True(phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));

            int sent = 0;
            var subscriber = new object();
            // A fresh subscriber object lets Unsubscribe remove only this handler. It is removed
            // before the assertion, so a wrong count leaves no handler behind.
            MessagingCenter.Subscribe<App>(subscriber, "CallTimeSitOut", sender => sent++);
            phone.Open("SittingOutPopup");
            phone.Tap("Sitting Out");
            MessagingCenter.Unsubscribe<App>(subscriber, "CallTimeSitOut");
            Assert.Equal(1, sent);
            Assert.True(phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
        }

        [Fact]
        public void RealTimeResults()
        {
            var phone = LogIn();
            // Two rows seed the results; a third is added after the page is pushed, to check that
            // the list follows the collection.
            var rows = new ObservableCollection<TableResult>
            {
                new TableResult { PlayerName = "alice123", BuyIn = 200, Winnings = 150 },
                new TableResult { PlayerName = "bobsmith", BuyIn = 100, Winnings = -40 },
            };
            int closed = 0;
            var page = phone.Main.Invoke(() => new PlayerRealtimeResult { objPlayerList = rows });
            page.PopupClose += () => closed++;
            phone.Main.Invoke(() => PopupNavigation.Instance.PushAsync(page));
            var list = phone.Main.Invoke(() => page.FindByName<ListView>("RankDetailsLisView"));
            phone.Main.Invoke(() => rows.Add(new TableResult { PlayerName = "carolplay", BuyIn = 50, Winnings = 0 }));
            // Returns the Label at the given column position, by child order, in a row's Grid.
            Label Cell(int row, int column) => phone.Main.Invoke(() => ((Grid)((ViewCell)list.TemplatedItems[row]).View).Children.OfType<Label>().ElementAt(column));
            Assert.Equal(3, phone.Main.Invoke(() => list.TemplatedItems.Count));
            // alice123's row is Gold and bobsmith's is White. Winnings of 150 show LimeGreen and
            // -40 shows Red, and a BuyIn of 200 formats as "₹ 200.00".
            Assert.Equal(Color.Gold, Cell(0, 0).TextColor);
            Assert.Equal(Color.White, Cell(1, 0).TextColor);
            Assert.Equal("₹ 200.00", Cell(0, 1).Text);
            Assert.Equal(Color.LimeGreen, Cell(0, 2).TextColor);
            Assert.Equal(Color.Red, Cell(1, 2).TextColor);
            Assert.Equal("carolplay", Cell(2, 0).Text);

            // The tap target is the first BoxView in the Grid at the top of the page's
            // RelativeLayout. Tapping it must pop the page and raise PopupClose.
            var strip = phone.Main.Invoke(() => ((Grid)((RelativeLayout)page.Content).Children[0]).Children.OfType<BoxView>().First());
            phone.Main.Invoke(() => ((TapGestureRecognizer)strip.GestureRecognizers[0]).SendTapped(strip));
            Assert.True(phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0));
            Assert.True(closed > 0);
        }

        /// <summary>Shows a CreditForm as a table would; the commands it raises go to sent.</summary>
        static CreditForm ShowCreditForm(Phone phone, AskCreditData data, bool seatButton, List<string[]> sent, int timeToWait = 30)
        {
            // Builds and pushes the form on the main thread. seatButton shows the seat button and
            // marks the player as not seated, and each raised command is appended to sent.
            // timeToWait is the countdown in seconds.
            return phone.Main.Invoke(() =>
            {
                var form = new CreditForm(timeToWait) { ObjCreditBox = data, IsSeated = !seatButton };
                form.PopupCommand += command => { sent.Add(command); return Task.CompletedTask; };
                form.IsShowSeatButton(seatButton);
                PopupNavigation.Instance.PushAsync(form);
                return form;
            });
        }

        /// <summary>
        /// Buy-in limits run from 40 to 200, with a big blind of 10 and seat 3. credit is the
        /// player's balance and tableCredit the chips already on the table.
        /// </summary>
        static AskCreditData Credit(double tableCredit = 0, double credit = 500, bool manually = true) =>
            new AskCreditData { Min_Limit = 40, Max_Limit = 200, BigBlind = 10, Credit = credit, TableCredit = tableCredit, SeatNo = 3, IsManually = manually };

        [Fact]
        public void BuyInForASeat()
        {
            var phone = LogIn();
            var sent = new List<string[]>();
            ShowCreditForm(phone, Credit(), true, sent);
            // Seating straight away buys in at the minimum, 40, for seat 3, and the form closes.
            phone.Tap("ImgSeatOnTable");
            Assert.Equal(new[] { "SEATONTABLE", "alice123", "40", "3" }, sent.Single());
            Assert.Empty(PopupNavigation.Instance.PopupStack);

            ShowCreditForm(phone, Credit(), true, sent);
            // Max buys in at Max_Limit, 200.
            phone.Tap("btnMax");
            Assert.Equal(new[] { "SEATONTABLE", "alice123", "200", "3" }, sent.Last());

            // Back abandons the seat and closes only the form, not the popup beneath it.
            phone.Open("SittingOutPopup");
            ShowCreditForm(phone, Credit(), true, sent);
            // Back on the form sends CLOSECREDITPOPUP for seat 3 and leaves SittingOutPopup on
            // top.
            phone.Back();
            Assert.Equal(new[] { "CLOSECREDITPOPUP", "alice123", "3" }, sent.Last());
            Assert.Equal("SittingOutPopup", phone.TopPage.GetType().Name);
            phone.Back();

            // Not opened by the player: the form counts down and closes by itself, sending nothing.
            sent.Clear();
            // With IsManually false and a 2-second countdown, the label starts at "2s" and the
            // form closes within 4000 ms.
            var form = ShowCreditForm(phone, Credit(manually: false), true, sent, 2);
            Assert.Equal("2s", phone.Main.Invoke(() => form.FindByName<Label>("lblTimeSpan").Text));
            Assert.True(phone.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0, 4000));
            Assert.Empty(sent);
        }

        [Fact]
        public void TopUpWhileSeated()
        {
            var phone = LogIn();
            var sent = new List<string[]>();
            ShowCreditForm(phone, Credit(tableCredit: 100), false, sent);
            // With 100 already on the table and a cap of 200, Confirm tops up by the slider
            // minimum, 40.
            phone.Tap("ImgConfirm");
            Assert.Equal(new[] { "CREDIT", "alice123", "40" }, sent.Single());

            // A TableCredit already at the 200 Max_Limit leaves no room, so Confirm is refused
            // with a toast.
            ShowCreditForm(phone, Credit(tableCredit: 200), false, sent);
            phone.Tap("ImgConfirm");
            Assert.Equal("Cannot Buy-In any more chips.", phone.Toasts.Last());
            phone.Back();

            // A balance of 0 cannot cover the 40 minimum.
            ShowCreditForm(phone, Credit(tableCredit: 100, credit: 0), false, sent);
            phone.Tap("ImgConfirm");
            Assert.Equal("Not enough Chips.", phone.Toasts.Last());
            phone.Back();

            // Min sends the slider's minimum; a second tap on the way out is dropped.
            var form = ShowCreditForm(phone, Credit(tableCredit: 100), false, sent);
            var btnMin = phone.Main.Invoke(() => form.FindByName<Image>("btnMin"));
            phone.Tap("btnMin");
            // The second tap is raised directly on btnMin's recognizer right after the first. Only
            // one more CREDIT is recorded, making 2 including the first top-up.
            phone.Main.Invoke(() => ((TapGestureRecognizer)btnMin.GestureRecognizers[0]).SendTapped(btnMin));
            Assert.Equal(new[] { "CREDIT", "alice123", "40" }, sent.Last());
            Assert.Equal(2, sent.Count(c => c[0] == "CREDIT"));
        }

        [Fact]
        public void TableSettings()
        {
            var phone = LogIn();
            // Both values are static; the deck is cleared and vibration turned on so the taps
            // below start from a known state.
            SettingsImplementationChanges.CARDDECK = "";
            SettingsImplementationChanges.IsVibrationOnturn = true;
            var messages = new List<string>();
            var subscriber = new object();
            MessagingCenter.Subscribe<App>(subscriber, "ChangeTableTheme", sender => messages.Add("ChangeTableTheme"));
            MessagingCenter.Subscribe<App>(subscriber, "SETVIBRATION", sender => messages.Add("SETVIBRATION"));
            phone.Open("LobbyTableSettingsPopup");
            var page = (LobbyTableSettingsPopup)phone.TopPage;
            var commands = new List<string[]>();
            page.PopupCommand += command => { commands.Add(command); return Task.CompletedTask; };

            phone.Tap("secondBetFrame");
            // Picking slider position 9 for the second bet button stores "Pot" as its value and
            // "9" as its upper bound, and updates its label.
            phone.Pick("BetRangeSlider", 9);
            Assert.Equal("Pot", SettingsImplementationChanges.ActionBtnBetValueInPot2);
            Assert.Equal("9", SettingsImplementationChanges.BetSliderUpperValue2);
            Assert.Equal("Pot", phone.Main.Invoke(() => page.FindByName<Label>("secondBetLabel").Text));

            // Two right-arrow steps from the cleared deck are expected to select facecards3, which
            // is stored on close.
            phone.Tap("RightArrow");
            phone.Tap("RightArrow");
            phone.Tap("VibrationON");
            // The tips open over the settings, and their button closes only the tips.
            phone.Tap("CardSqueezeTips");
            // CardSqueezeTips pushes CommonInfoPage over the settings, and Confirm returns to the
            // same popup instance.
            Assert.IsType<CommonInfoPage>(phone.TopPage);
            phone.Tap("Confirm");
            Assert.Same(page, phone.TopPage);

            // Closing stores the deck and vibration, sends ChangeTableTheme and then SETVIBRATION,
            // and raises one AUTOMUCK False command. The handlers are removed before the
            // assertions run.
            phone.Tap("ImgClosePopup");
            MessagingCenter.Unsubscribe<App>(subscriber, "ChangeTableTheme");
            MessagingCenter.Unsubscribe<App>(subscriber, "SETVIBRATION");
            Assert.True(phone.WaitFor(() => !(phone.TopPage is LobbyTableSettingsPopup)));
            Assert.Equal("facecards3", SettingsImplementationChanges.CARDDECK);
            Assert.False(SettingsImplementationChanges.IsVibrationOnturn);
            Assert.Equal(new[] { "ChangeTableTheme", "SETVIBRATION" }, messages);
            Assert.Equal(new[] { "AUTOMUCK", "False" }, commands.Single());

            // Reopened, the popup shows the stored deck and vibration, and the arrows step on from that deck.
            phone.Open("LobbyTableSettingsPopup");
            page = (LobbyTableSettingsPopup)phone.TopPage;
            // After reopening, facecards3 and vibration off show at full opacity, and one
            // right-arrow tap moves on to facecards4.
            Assert.Equal(1, phone.Main.Invoke(() => page.FindByName<Image>("CardStyle3").Opacity));
            Assert.Equal(1, phone.Main.Invoke(() => page.FindByName<Image>("VibrationOFF").Opacity));
            phone.Tap("RightArrow");
            Assert.Equal(1, phone.Main.Invoke(() => page.FindByName<Image>("CardStyle4").Opacity));
            phone.Tap("ImgClosePopup");
            Assert.Equal("facecards4", SettingsImplementationChanges.CARDDECK);
        }

        /// <summary>
        /// Builds the page without pushing it, with one item per hand number for alice123. gameId
        /// must parse as an int, because it also becomes each item's HHCurentHandGameID.
        /// </summary>
        static PlayerHandHistory ShowHandHistory(Phone phone, string gameId, string blinds, params int[] hands) => phone.Main.Invoke(() =>
        {
            var page = new PlayerHandHistory { HandGameId = gameId, Blinds = blinds };
            page.objHandHistoryList = new ObservableCollection<object>(hands.Select(hand => new HandHistoryItem { HandNumber = hand, PlayerName = "alice123", HHCurentHandGameID = int.Parse(gameId) }));
            return page;
        });

        /// <summary>
        /// Reads a private Label field by reflection on the main thread; the name must match the
        /// field exactly or GetField returns null.
        /// </summary>
        static string Text(Phone phone, Page page, string field) =>
            phone.Main.Invoke(() => ((Label)page.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(page)).Text);

        /// <summary>
        /// Turns each details cell into a HandHistoryStep, so steps can be compared by value.
        /// </summary>
        static List<HandHistoryStep> Steps(Phone phone, Page page) => phone.Main.Invoke(() =>
            ((ListView)page.GetType().GetField("LastHandDetailsListView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(page)).TemplatedItems
            .Select(cell => (HandHDetails)cell.BindingContext).Select(step => new HandHistoryStep(step.GameStatus, step.ActionValues)).ToList());

        /// <summary>
        /// Being a record, two steps with the same status and action text compare equal.
        /// </summary>
        record HandHistoryStep(string GameStatus, string ActionValues);

        [Fact]
        public void HandHistory()
        {
            var phone = LogIn();
            var page = ShowHandHistory(phone, "12", "5/10", 5003, 5002);
            phone.Main.Invoke(() => PopupNavigation.Instance.PushAsync(page));
            // The page opens on the first hand given, 5003, with 6 steps ending in Royal Flush and
            // the blinds label prefixed "Blinds:".
            Assert.True(phone.WaitFor(() => Text(phone, page, "lblHandNumber") == "Hand Id : 5003"));
            Assert.Equal(6, Steps(phone, page).Count);
            Assert.Equal("Royal Flush", Steps(phone, page).Last().ActionValues);
            Assert.Equal("Blinds:5/10", Text(phone, page, "lblHandBlinds"));
            Assert.False(string.IsNullOrEmpty(Text(phone, page, "lblHandStartTime")));

            phone.Tap("Hand History");
            // Picking the second entry of the hand list loads hand 5002, which ends in Full House.
            phone.Pick("HandHistoryListview", 1);
            Assert.True(phone.WaitFor(() => Text(phone, page, "lblHandNumber") == "Hand Id : 5002"));
            Assert.Equal("Full House", Steps(phone, page).Last().ActionValues);
            phone.Back();

            // A tournament hand comes from the tournament's own method.
            page = ShowHandHistory(phone, "21", "50/100", 7001);
            // IsTourney and TourneyId are set before the push, so the first load goes through the
            // tournament call that the server logs for hand 7001.
            phone.Main.Invoke(() => { page.IsTourney = true; page.TourneyId = "301"; PopupNavigation.Instance.PushAsync(page); });
            Assert.True(phone.WaitFor(() => Steps(phone, page).Count == 6));
            Assert.Contains(Fixture.Server.Log, line => line.Contains("GetTourneyHandDetailsData 7001 ok"));
            Assert.Contains("Tour ID:301", phone.Screen());
            phone.Back();

            // With no hand numbers, the page shows its empty message.
            page = ShowHandHistory(phone, "12", "5/10");
            phone.Main.Invoke(() => PopupNavigation.Instance.PushAsync(page));
            Assert.Contains("No Hands Played", phone.Screen());
        }

        [Fact]
        public void PickAHandToReplay()
        {
            var phone = LogIn();
            // The OPENVISUALIZERFILTER message with "0" is expected to push
            // SelectHandForVisualizer.
            phone.Main.Invoke(() => MessagingCenter.Send((App)Application.Current, "OPENVISUALIZERFILTER", new[] { "0" }));
            Assert.True(phone.WaitFor(() => phone.TopPage is SelectHandForVisualizer));
            var picker = phone.TopPage;

            // From: the calendar opens on this month; its first day brings in yesterday's hand, unless today is the first.
            var today = System.DateTime.Today;
            phone.Tap("lblFromDate");
            // Index 1 of the calendar is taken as the month's first day.
            phone.Pick("CalendarCtrl", 1);
            Assert.Contains(new System.DateTime(today.Year, today.Month, 1).ToString("yyyy-MM-dd"), phone.Screen());

            // The Won filter is the image showing "VisualizerWonOff".
            var won = phone.Main.Invoke(() => picker.LogicalChildrenOf<Image>().First(image => (image.Source as FileImageSource)?.File == "VisualizerWonOff"));
            // The tap is raised on the recognizer directly, and the image must switch to
            // VisualizerWonOn.
            phone.Main.Invoke(() => ((TapGestureRecognizer)won.GestureRecognizers[0]).SendTapped(won));
            Assert.Equal("VisualizerWonOn", phone.Main.Invoke(() => (won.Source as FileImageSource)?.File));
            phone.Tap("btnSearch");
            var list = phone.Main.Invoke(() => (ListView)picker.GetType().GetField("HandDetailList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(picker));
            Assert.True(phone.WaitFor(() => list.ItemsSource != null));
            var hands = phone.Main.Invoke(() => list.TemplatedItems.Select(cell => (VisualizerHand)cell.BindingContext).ToList());
            // Run on the 15th, the search returns 5003 and then 5001; run on the 1st, it returns
            // only 5003.
            Assert.Equal(today.Day > 1 ? new[] { 5003, 5001 } : new[] { 5003 }, hands.Select(hand => hand.HandID));

            // Picking the first result opens PlayerHandHistory on hand 5003, which ends in Royal
            // Flush.
            phone.Pick("HandDetailList", 0);
            Assert.True(phone.WaitFor(() => phone.TopPage is PlayerHandHistory));
            var history = phone.TopPage;
            Assert.True(phone.WaitFor(() => Text(phone, history, "lblHandNumber") == "Hand Id : 5003"));
            Assert.Equal("Royal Flush", Steps(phone, history).Last().ActionValues);
        }
    }

    /// <summary>
    /// Extends Element with a search through its logical children.
    /// </summary>
    static class ElementTree
    {
        /// <summary>Every element of the kind under this one.</summary>
        public static IEnumerable<T> LogicalChildrenOf<T>(this Element root) where T : Element
        {
            // Pre-order walk: a matching child is yielded before anything beneath it, and the
            // search continues inside matches too, so nested elements of the type are all found.
            foreach (var child in ((IElementController)root).LogicalChildren)
            {
                if (child is T match)
                    yield return match;
                foreach (var inner in child.LogicalChildrenOf<T>())
                    yield return inner;
            }
        }
    }
}
