/*
 * Tests the rummy table's popups and overlay views on a phone fixture. Each popup is built and
 * shown on the UI thread, then named controls are tapped, and the test checks the commands the
 * popups raise and what the fixture's game server records. Each test gathers raised commands
 * through Record into Commands, and Sent flattens them into pipe-joined strings for exact
 * comparison. Open and Show put a popup or view on screen and pause so taps land after layout. All
 * walks the element tree, including ListView rows, so Texts and TapHandler can reach row content.
 * The later tests open a real table and read private fields of its page by reflection.
 */
using AndroidHost;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.RummyGameTable;
using CallaLio.Views.Chat;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using CallaLio.Views.CommanPages;
using CallaLio.Views.GameTables.SubViews;
using CallaLio.Views.Rummy.RummyTable;
using CallaLio.Views.Rummy.SubView;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace CallaLio.Tests
{
    /// <summary>The rummy table's popups and overlays, each opened as the table opens it.</summary>
    [Collection("phone")]
    public class TablePopupTests
    {
        /// <summary>
        /// Shared by every test class in the "phone" collection, so xUnit runs those tests one at a
        /// time against the same app and server.
        /// </summary>
        readonly PhoneFixture Fixture;
        /// <summary>
        /// xUnit makes a new class instance for each test, so every test starts with an empty list
        /// even though popups and server state carry over.
        /// </summary>
        readonly List<string[]> Commands = new List<string[]>();
        public TablePopupTests(PhoneFixture fixture) { Fixture = fixture; }

        /// <summary>
        /// Fits the PopupCommand handlers, which return a Task. The lock keeps additions made on
        /// the UI thread from interleaving with each other.
        /// </summary>
        Task Record(string[] command) { lock (Commands) Commands.Add(command); return Task.CompletedTask; }
        /// <summary>
        /// Recomputed on every read, so a WaitFor poll sees commands as they arrive;
        /// {"CREDIT","alice123","80"} reads as "CREDIT|alice123|80".
        /// </summary>
        string[] Sent => Commands.Select(c => string.Join("|", c)).ToArray();

        /// <summary>Pushes a popup the way the table does.</summary>
        static T Open<T>(Phone phone, Func<T> make) where T : PopupPage
        {
            // Creation and push both run on the main thread, where Xamarin.Forms elements must be
            // touched. The push is not awaited, so the wait below gives the popup time to appear
            // before the test taps it.
            var popup = phone.Main.Invoke(() => { var p = make(); PopupNavigation.Instance.PushAsync(p); return p; });
            phone.Wait(150);
            return popup;
        }

        /// <summary>Shows a table's overlay view on a page of its own.</summary>
        static T Show<T>(Phone phone, Func<T> make) where T : View
        {
            // A bare View cannot be navigated to, so it is wrapped as the content of a new modal
            // ContentPage.
            var view = phone.Main.Invoke(() => { var v = make(); Application.Current.MainPage.Navigation.PushModalAsync(new ContentPage { Content = v }); return v; });
            phone.Wait(100);
            return view;
        }

        /// <summary>
        /// Yields root first and then each subtree depth-first, in child order. That order is what
        /// TapHandler's index n and Texts' ordering rely on.
        /// </summary>
        static IEnumerable<Element> All(Element root)
        {
            yield return root;
            // Copied with ToList so adding ListView rows below does not touch the element's own
            // child collection.
            var children = ((IElementController)root).LogicalChildren.ToList();
            // ListView rows are not logical children of the list, so each templated ViewCell's
            // view is added by hand. Cells of other kinds give null and are dropped.
            if (root is ListView list)
                children.AddRange(list.TemplatedItems.Cast<Cell>().Select(c => (c as ViewCell)?.View).Where(v => v != null));
            foreach (var child in children)
                foreach (var inner in All(child))
                    yield return inner;
        }

        /// <summary>Taps the n-th element under root whose tap runs the named handler.</summary>
        static void TapHandler(Phone phone, Element root, string handler, int n = 0) => phone.Main.Invoke(() =>
        {
            // Tapped is an event, and its private backing field holds the subscribed delegate.
            // Reading that field is how a view is matched by the method name of its handler.
            var field = typeof(TapGestureRecognizer).GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic);
            // A view qualifies if any of its tap recognizers has a handler with that method name.
            // ElementAt(n) picks the n-th such view in All's order and throws if there are fewer.
            var view = All(root).OfType<View>().Where(v => v.GestureRecognizers.OfType<TapGestureRecognizer>()
                .Any(g => (field.GetValue(g) as Delegate)?.GetInvocationList().Any(d => d.Method.Name == handler) == true)).ElementAt(n);
            // Fires the view's first tap recognizer with the view as the sender.
            view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
        });

        /// <summary>
        /// Label texts in tree order with nulls skipped, so text inside ListView rows counts too.
        /// </summary>
        static string[] Texts(Phone phone, Element root) => phone.Main.Invoke(() => All(root).OfType<Label>().Select(l => l.Text).Where(t => t != null).ToArray());

        /// <summary>
        /// Matches the page by reference against the live popup stack; callers read it on the main
        /// thread.
        /// </summary>
        static bool IsShown(Page page) => PopupNavigation.Instance.PopupStack.Contains(page);

        /// <summary>The table's view model as RummyCreditForm receives it (made without its table).</summary>
        static object TableViewModel(double topUpCredit)
        {
            // The view model type is looked up by name in the app's assembly.
            var type = typeof(App).Assembly.GetType("CallaLio.ViewModels.RummyGameTable.RummyGameTableViewModel");
            // Creates the object without running any constructor, so no table setup happens and
            // every field stays at its default; only the top-up credit is set next.
            var vm = RuntimeHelpers.GetUninitializedObject(type);
            type.GetProperty("TopUpPlayerCredit").SetValue(vm, topUpCredit);
            return vm;
        }

        /// <summary>
        /// Builds a buy-in form for seat 3 with a minimum of 80, a maximum of 800 and a big blind
        /// of 80. The caller gives the account credit and table credit. seatMode shows the seat
        /// button and marks the player as not yet seated; otherwise the form acts as a top-up for a
        /// seated player.
        /// </summary>
        RummyCreditForm CreditForm(Phone phone, double credit, double tableCredit, bool seatMode) => Open(phone, () =>
        {
            var form = new RummyCreditForm(30, TableViewModel(800));
            // Subscribed inside the factory, before the popup is pushed, so any command it raises
            // is recorded.
            form.PopupCommand += Record;
            form.IsShowSeatButton(seatMode);
            form.IsSeated = !seatMode;
            form.ObjCreditBox = new AskCreditData { Min_Limit = 80, Max_Limit = 800, Credit = credit, TableCredit = tableCredit, SeatNo = 3, BigBlind = 80 };
            form.TopUpPlayerCredit = 800;
            return form;
        });

        /// <summary>
        /// The test subscribes to the popup's commands before opening it.
        /// </summary>
        [Fact]
        public void ResultsListEveryPlayerAndRejoinReservesTheSeat()
        {
            var phone = Fixture.StartApp();
            var results = new RummyWinnerViewModel
            {
                HandID = "H77",
                CountDownTime = 30,
                PlayersWinningList = new ObservableCollection<PlayerWinningInfo>
                {
                    new PlayerWinningInfo { PlayerName = "alice123", PlayerSitNo = 1, Result = "ImgRummyWinner.png", Score = "0", Winning = 80 },
                    new PlayerWinningInfo { PlayerName = "bobsmith", PlayerSitNo = 2, Result = "LOST", Score = "80" },
                },
            };
            var popup = Open(phone, () => { var p = new WINNERPopUpPage(results); p.PopupCommand += Record; return p; });
            // Reads label texts from the winner list rows. "80" is both alice's winnings and bob's
            // score, so that assertion holds if either row renders it.
            var texts = Texts(phone, popup.FindByName<ListView>("WinnerListview"));
            Assert.Contains("alice123", texts);
            Assert.Contains("bobsmith", texts);
            Assert.Contains("80", texts);

            // Called directly on the UI thread with a null sender; the message must then appear on
            // screen.
            phone.Main.Invoke(() => popup.ShowRejoinPanel(null, true, "alice123 has won 80 Points"));
            Assert.Contains("alice123 has won 80 Points", phone.Screen());
            phone.Tap("BtnRejoinYes");
            // Yes raises exactly one command and the popup takes itself off the stack.
            Assert.Equal(new[] { "REJOINYES" }, Sent);
            Assert.False(phone.Main.Invoke(() => IsShown(popup)));
        }

        [Fact]
        public void ResultsCloseWhenTheCountdownEnds()
        {
            var phone = Fixture.StartApp();
            // With a 2 second countdown and a 4000 ms wait, the popup must close itself within
            // twice its countdown.
            var results = new RummyWinnerViewModel { CountDownTime = 2, PlayersWinningList = new ObservableCollection<PlayerWinningInfo>() };
            var popup = Open(phone, () => new WINNERPopUpPage(results));
            Assert.True(phone.Main.Invoke(() => IsShown(popup)));
            Assert.True(phone.WaitFor(() => !IsShown(popup), 4000));
        }

        [Fact]
        public void DiscardedCardsShowEachSeatsThrows()
        {
            var phone = Fixture.StartApp();
            var discards = new RummyWinnerViewModel
            {
                PlayersWinningList = new ObservableCollection<PlayerWinningInfo>
                {
                    new PlayerWinningInfo { PlayerName = "alice123", PlayerSitNo = 1 },
                    new PlayerWinningInfo { PlayerName = "bobsmith", PlayerSitNo = 2 },
                },
            };
            var popup = Open(phone, () => new RummyDiscardedCardsPopup(discards));
            // The collection's ItemsSource keeps the order of the list passed in: seat 1 first,
            // then seat 2.
            var rows = phone.Main.Invoke(() => popup.FindByName<CollectionView>("DiscardedCardsCollectionView").ItemsSource.Cast<PlayerWinningInfo>().Select(p => p.PlayerName).ToArray());
            Assert.Equal(new[] { "alice123", "bobsmith" }, rows);
        }

        [Fact]
        public void ChatSendsTheCutTextAndShowsWhatArrives()
        {
            var phone = Fixture.LogIn();
            // A lambda adapts Record to the ChatCommand event.
            var chat = Open(phone, () => { var c = new ChatBox(); c.ChatCommand += cmd => Record(cmd); return c; });
            phone.Type("TxtMessage", new string('a', 70));
            // 70 characters typed leave 65, so the editor caps a message at 65 characters.
            Assert.Equal(65, phone.Main.Invoke(() => chat.FindByName<Editor>("TxtMessage").Text.Length));
            phone.Type("TxtMessage", "hi\nthere");
            TapHandler(phone, chat, "OnMessageSend");
            // The newline is sent as the text "//n": typing "hi\nthere" yields "hi//nthere" in the
            // SENDCHAT command.
            Assert.Equal(new[] { "SENDCHAT|hi//nthere" }, Sent);

            // An arriving chat is {sender, message, avatar}. The message alone appears in
            // MessagesListView, and "sender : message" in AdminChatListView.
            phone.Main.Invoke(() => chat.ReceiveChat(new[] { "bobsmith", "hello alice", "DefaultAvatar25" }));
            Assert.Contains("hello alice", Texts(phone, chat.FindByName<ListView>("MessagesListView")));
            Assert.Contains("bobsmith : hello alice", Texts(phone, chat.FindByName<ListView>("AdminChatListView")));
        }

        [Fact]
        public void LeaveTheTableExitsOnlyOnExit()
        {
            var phone = Fixture.StartApp();
            // With IsInGame set the popup warns about the hand in progress; Cancel closes it and
            // raises nothing.
            var exit = Open(phone, () => { var p = new TableExitPopup { IsInGame = true }; p.PopupCommand += Record; return p; });
            Assert.Contains("You are in the middle of a hand.", phone.Screen());
            phone.Tap("ImgCancel");
            Assert.Empty(Commands);
            Assert.False(phone.Main.Invoke(() => IsShown(exit)));

            // Commands is not cleared between steps, so later assertions list every command raised
            // so far in this test.
            exit = Open(phone, () => { var p = new TableExitPopup(); p.PopupCommand += Record; return p; });
            Assert.Contains("Are you sure want to leave the table.", phone.Screen());
            phone.Tap("ImgExit");
            Assert.Equal(new[] { "EXITTABLE" }, Sent);

            // CloseGameTableView is a View, not a popup, so Show hosts it; Ok adds CLOSETABLE
            // after the earlier EXITTABLE and then hides the view.
            var close = Show(phone, () => { var v = new CloseGameTableView(); v.PopupCommand += Record; return v; });
            phone.Tap("Ok");
            Assert.Equal(new[] { "EXITTABLE", "CLOSETABLE" }, Sent);
            Assert.True(phone.WaitFor(() => !close.IsVisible));
        }

        [Fact]
        public void MenuTopUpConfirmsTheMinimumOrRefusesWithoutCredit()
        {
            var phone = Fixture.LogIn();
            var menuShown = new List<bool>();
            int topUps = 0;
            var menu = Show(phone, () =>
            {
                // An anonymous object carries only the table id the menu is given.
                var m = new GameTableMenuOption(new { TableID = "501" });
                m.OnMenuClicked += shown => menuShown.Add(shown);
                m.TopUpClicked += () => topUps++;
                return m;
            });
            TapHandler(phone, menu, "OnTopUpClick");
            Assert.Equal(1, topUps);
            // The top-up tap fires TopUpClicked once and reports the menu as hidden through
            // OnMenuClicked(false).
            Assert.Equal(new[] { false }, menuShown);

            // A seated player with 2500 in the account: the slider starts at 80, the table
            // minimum, and confirming sends CREDIT with the logged-in user.
            var form = CreditForm(phone, 2500, 80, false);
            Assert.True(phone.WaitFor(() => form.FindByName<Label>("lblCurrentSlidervalue").Text == "80"));
            phone.Tap("ImgConfirm");
            Assert.True(phone.WaitFor(() => Sent.Length == 1));
            Assert.Equal("CREDIT|alice123|80", Sent[0]);

            // An account below the table's minimum of 80 can't buy in under it.
            form = CreditForm(phone, 50, 0, false);
            // The toast appears as the form opens, before any tap, and the later confirm adds no
            // command; Commands still holds only the first CREDIT.
            Assert.True(phone.WaitFor(() => phone.Toasts.Contains("Not enough credit.")));
            phone.Tap("ImgConfirm");
            phone.Wait(100);
            Assert.Single(Commands);

            // With no account credit at all, confirming shows the same toast and again raises
            // nothing.
            form = CreditForm(phone, 0, 80, false);
            phone.Tap("ImgConfirm");
            Assert.Contains("Not enough credit.", phone.Toasts);
            Assert.Single(Commands);
        }

        [Fact]
        public void SeatBuyInSeatsWithTheAmountOrFreesTheSeat()
        {
            var phone = Fixture.LogIn();
            CreditForm(phone, 2500, 0, true);
            phone.Tap("ImgSeatOnTable");
            // The last field, 3, is the SeatNo given in the form's AskCreditData, and 80 is the
            // minimum buy-in.
            Assert.Equal(new[] { "SEATONTABLE|alice123|80|3" }, Sent);

            CreditForm(phone, 2500, 0, true);
            phone.Tap("ImgClosePopupSeatOnTable");
            // The second form's command is Sent[1], because the first seat command stays recorded.
            Assert.Equal("CLOSECREDITPOPUP|alice123|3", Sent[1]);
        }

        [Fact]
        public void OwnProfileShowsCountsSendsEmojiAndSetsTheAvatar()
        {
            var phone = Fixture.LogIn();
            var alice = Fixture.Server.State.FindPlayer("alice123");
            // Server state is changed under its own lock so the change cannot race the server's
            // threads.
            lock (Fixture.Server.State.Lock)
                (alice.HandsDealt, alice.SeatsTaken, alice.HandsWon) = (42, 7, 3);
            var own = Open(phone, () => { var p = new ShowOwnProfileData { PlayerName = "alice123", PlayerID = 1001L, objEmoji = "1" }; p.PopupCommand += Record; return p; });
            // The popup loads the counts from the server, so the test waits for the hands-dealt
            // count of 42 to show.
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("42")));
            phone.Pick("OwnEmojiItemList", 0);
            // The own-emoji command ends with ISOWNEMOJI; the same pick on another player's
            // profile leaves that last field empty.
            Assert.Equal(new[] { "EMOJI|1|OwnEmoji1|ISOWNEMOJI" }, Sent);

            Open(phone, () => new ShowOwnProfileData { PlayerName = "alice123", PlayerID = 1001L });
            phone.Tap("ImgPlayerAvatar");
            Assert.True(phone.WaitFor(() => phone.TopPage is SetPlayerAvatarPopup));
            phone.Pick("DefaultAvatarList", 2);
            // The third default avatar (index 2) becomes "Avatar3", both locally and in the
            // server's entry for player 1001.
            Assert.True(phone.WaitFor(() => App.objMainUserViewModel.ProfileImageSource == "Avatar3"));
            Assert.Equal("Avatar3", Fixture.Server.State.ProfileImages[1001]);

            string photo = Path.GetTempFileName();
            File.WriteAllBytes(photo, new byte[] { 1, 2, 3, 4, 5 });
            // A five-byte temporary file is uploaded, and the server entry expected is "upload:5",
            // carrying the file's length.
            phone.Main.Invoke(() => new SetPlayerAvatarPopup().UploadPlayerAvatar(photo));
            Assert.True(phone.WaitFor(() => Fixture.Server.State.ProfileImages[1001] == "upload:5"));
        }

        [Fact]
        public void AnotherPlayersNoteIsSavedAndAReportReachesTheServer()
        {
            var phone = Fixture.LogIn();
            // Clears any note on player 1002 left in the static settings, so only this test's note
            // is checked.
            SettingsImplementationChanges.ObjPlayerNote.Remove(1002);
            // A local helper, so each call opens a fresh profile popup for bob in seat 2.
            ShowOtherProfileData Other() => Open(phone, () => { var p = new ShowOtherProfileData { PlayerName = "bobsmith", PlayerID = 1002L, SeatNo = 2, objEmoji = "2", ProfileURL = "" }; p.PopupCommand += Record; return p; });
            Other();
            phone.Tap("chkMutePlayer");
            phone.Type("ColorNote", "plays fast");
            // Closing the popup stores the mute flag and the typed tag, and the serialized note
            // data then contains the tag text.
            phone.Tap("ImgClosePopup");
            var note = SettingsImplementationChanges.ObjPlayerNote[1002];
            Assert.True(note.IsMutePlayer);
            Assert.Equal("plays fast", note.PlayerTagText);
            Assert.Contains("plays fast", SettingsImplementationChanges.PlayerNoteData);

            Other();
            phone.Pick("EmojiItemList", 1);
            Assert.Equal(new[] { "EMOJI|2|Emoji2|" }, Sent);

            var other = Other();
            // Invoked directly with a null sender; the report popup is pushed on top.
            phone.Main.Invoke(() => other.OnReportAbuse(null, EventArgs.Empty));
            Assert.True(phone.WaitFor(() => phone.TopPage is OtherUserComplaintData));
            phone.Type("lblComplaintText", "rude in chat");
            phone.Tap("Submit");
            Assert.True(phone.WaitFor(() => !(phone.TopPage is OtherUserComplaintData)));
            var complaint = Fixture.Server.State.Complaints.Last();
            // The complaint names bob (1002) as the reported user and alice (1001) as the
            // reporter, with the abuse flag set.
            Assert.Equal((1002L, 1001L, true, "rude in chat"), (complaint.UserId, complaint.ReportedBy, complaint.IsAbuseLang, complaint.ComplaintText));
        }

        [Fact]
        public void HostToolsStoreTheSettingAndAcceptARequestOnce()
        {
            var phone = Fixture.LogIn();
            // The server table and the static settings are reset first, because earlier tests
            // leave them set and every switch must start off here.
            var table = Fixture.Server.GetRummyTable(499);
            lock (Fixture.Server.State.Lock)
                table.IsAuthorisedBuyIn = false;
            SettingsImplementationChanges.IsLobbyTable = false;
            SettingsImplementationChanges.IsAuthorizedToBuyInVisible = false;
            SettingsImplementationChanges.IsAutoOpen = SettingsImplementationChanges.IsAutoExtensionON = false;
            // HostPrivilege reads IsExlusiveTable from a dynamic object, so an ExpandoObject
            // stands in for the table info and is passed as object.
            dynamic info = new ExpandoObject();
            info.IsExlusiveTable = false;
            Open(phone, () => { var p = new HostPrivilege((object)info) { Tableid = 499, GameID = 12 }; p.PopupCommand += Record; return p; });
            phone.Tap("BtnOffAuthorizedBuyIn");
            // The switches that are off turn on.
            phone.Tap("BtnOffAutoOpen");
            phone.Tap("BtnOffAutoExtension");
            // Both switches that started off are on once tapped.
            Assert.True(SettingsImplementationChanges.IsAutoOpen && SettingsImplementationChanges.IsAutoExtensionON);
            phone.Tap("ImgClosePopup");
            // When the popup closes, exactly one ISAUTHORISED command has been raised, and the
            // server table shows the setting turned on.
            Assert.Equal(new[] { "ISAUTHORISED" }, Sent);
            Assert.True(phone.WaitFor(() => table.IsAuthorisedBuyIn));

            info.IsExlusiveTable = true;
            Open(phone, () => new HostPrivilege((object)info));
            phone.Tap("BtnOffAuthorizedBuyIn");
            // On an exclusive table the authorized buy-in switch refuses with a toast; Back
            // dismisses the popup.
            Assert.Contains("Authorized to Buy in option is not applicable for Exclusive Tables", phone.Toasts);
            phone.Back();

            // A seat asked for at the table now waits for the host.
            using var bob = new TableClient(Fixture.Server.RummyPort, "bobsmith", 499);
            // bob waits for the table details message before asking for seat 4, so the request
            // reaches a table he has joined.
            bob.WaitFor("SETDETAILS|6");
            bob.Send("SEATRESERVEDREQ|bobsmith|4|499");
            AutorizedBuyInPopup Requests() => Open(phone, () => { var p = new AutorizedBuyInPopup { TableID = "499" }; p.PopupCommand += Record; return p; });
            var requests = Requests();
            Assert.True(phone.WaitFor(() => Texts(phone, requests).Contains("bobsmith")));
            TapHandler(phone, requests, "AuthorizedBuyIn_ItemTappedAccept");
            Assert.True(phone.WaitFor(() => Sent.Length == 2));
            Assert.Equal("ISHOSTACCEPT|bobsmith", Sent[1]);
            // Accepting sends ISHOSTACCEPT with the nickname, and the server then holds seat 4
            // reserved for bob.
            Assert.Equal("bobsmith", table.Seat(4).ReservedBy.UserName);

            // A second request is put straight into the host queue so the popup lists it.
            lock (Fixture.Server.State.Lock)
                table.HostQueue.Add(new GameServer.AuthorisedRequest { UserId = 1002, NickName = "bobsmith", SeatNo = 5, MinLimit = 80 });
            requests = Requests();
            Assert.True(phone.WaitFor(() => Texts(phone, requests).Contains("bobsmith")));
            // The queue is emptied after the row shows but before Accept, so the accept fails with
            // a toast and Sent stays at two commands.
            lock (Fixture.Server.State.Lock)
                table.HostQueue.Clear();
            TapHandler(phone, requests, "AuthorizedBuyIn_ItemTappedAccept");
            Assert.True(phone.WaitFor(() => phone.Toasts.Contains("Failed to accept Authorized to Buy-in request")));
            Assert.Equal(2, Sent.Length);
        }

        [Fact]
        public void TournamentOffersRaiseRebuyAndRejectDeal()
        {
            var phone = Fixture.StartApp();
            var offer = Show(phone, () => { var v = new TourneyAddOnRebuyView(); v.PopupCommand += Record; return v; });
            // The data offers a rebuy costing 100 against an eligible balance of 2500.
            phone.Main.Invoke(() => offer.LoadTourneyAddonRebuyInfo(new TournamentRebuyAddOnData { HeaderText = "Rebuy", TotalTime = "20", EligibleBalance = 2500, RubuyCost = "100", ChipsToAdded = "1000", TotalRebuys = "1" }));
            phone.Wait(100);
            phone.Tap("2X");
            phone.Tap("1X");
            // Of the two taps, 2X then 1X, only one command results: REBUYBREAK1.
            Assert.Equal(new[] { "REBUYBREAK1" }, Sent);

            offer = Show(phone, () => new TourneyAddOnRebuyView());
            // An add-on costing 999999 with no balance set is refused with a deposit toast when
            // Add On is tapped.
            phone.Main.Invoke(() => offer.LoadTourneyAddonRebuyInfo(new TournamentRebuyAddOnData { HeaderText = "Add on", TotalTime = "20", AddOnChips = "500", AddOnAmount = "999999" }));
            phone.Wait(100);
            phone.Tap("Add On");
            Assert.Contains("You do not have enough chips for ADD ON. Please click on Deposit to add funds for ADD ON", phone.Toasts);

            var deal = Show(phone, () => { var v = new TourneyDealDetailsView(); v.PopupCommand += Record; return v; });
            // Deal entries are separated by '|' and written as seat]name-amount, here seat 1
            // alice123 with 500 and seat 2 bobsmith with 300.
            phone.Main.Invoke(() => deal.LoadTourneyDealInfo("1]alice123-500|2]bobsmith-300", 30, 0));
            phone.Wait(100);
            phone.Tap("Reject");
            // Reject adds ICMDECLINED after the rebuy command and hides the deal view.
            Assert.Equal(new[] { "REBUYBREAK1", "ICMDECLINED" }, Sent);
            Assert.True(phone.WaitFor(() => !deal.IsVisible));
        }

        [Fact]
        public void LoadingCoversCloseOnATapOnlyOnceTheTableIsOpen()
        {
            var phone = Fixture.StartApp();
            // IsGameTableOpen is static, so it is set here and reset at the end to keep other
            // tests from seeing this test's value.
            ModCommon.IsGameTableOpen = false;
            var cover = Open(phone, () => new GamePageLoadingPopup());
            var loading = Open(phone, () => new LoadingPagePopup());
            TapHandler(phone, loading, "OnGridTap");
            TapHandler(phone, cover, "OnGridTap");
            phone.Back();
            // While the flag is false, neither the taps nor Back close either cover.
            Assert.True(phone.Main.Invoke(() => IsShown(cover) && IsShown(loading)));

            ModCommon.IsGameTableOpen = true;
            TapHandler(phone, loading, "OnGridTap");
            TapHandler(phone, cover, "OnGridTap");
            // Once the flag is true, one tap on each cover closes both.
            Assert.True(phone.WaitFor(() => !IsShown(cover) && !IsShown(loading)));
            ModCommon.IsGameTableOpen = false;
        }

        /// <summary>The opened table page and one of its fields.</summary>
        static T TableField<T>(Phone phone, string name) => phone.Main.Invoke(() =>
            (T)typeof(RummyGameTableView).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(((IPageContainer<Page>)((TabbedPage)Application.Current.MainPage).Children[1]).CurrentPage));

        (Phone, int) SitAtTable()
        {
            // OpenTable gives the phone and the server's table id; 2500 chips are set before
            // sitting so the buy-in can be afforded.
            var (phone, tableId) = RummyTableTests.OpenTable(Fixture);
            Fixture.Server.State.FindPlayer("alice123").PlayerChip = 2500;
            phone.Tap("Seat 3");
            // The "Seat 3" button goes away once the player sits there.
            Assert.True(phone.WaitFor(() => !phone.Screen().Contains("Seat 3")));
            return (phone, tableId);
        }

        [Fact]
        public void TableChatIconOpensTheChatBoxOnce()
        {
            var (phone, _) = RummyTableTests.OpenTable(Fixture);
            var icon = TableField<Image>(phone, "IconChat");
            phone.Tap("IconChat");
            Assert.True(phone.WaitFor(() => phone.TopPage is ChatBox));
            // A second chat tap, sent straight to the icon while the chat is open, must not push
            // another ChatBox.
            phone.Main.Invoke(() => icon.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(icon));
            phone.Wait(150);
            Assert.Equal(1, phone.Main.Invoke(() => PopupNavigation.Instance.PopupStack.OfType<ChatBox>().Count()));
            phone.Back();
            // After Back, the table page is on top again and the chat icon opens the box again.
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyGameTableView));
            phone.Tap("IconChat");
            Assert.True(phone.WaitFor(() => phone.TopPage is ChatBox));
            phone.Back();
        }

        [Fact]
        public void TableCloseViewOkLeavesTheTable()
        {
            var (phone, tableId) = SitAtTable();
            var close = TableField<CloseGameTableView>(phone, "ObjCloseGameTableView");
            // The close view is a private field of the table page, shown here by setting it
            // visible.
            phone.Main.Invoke(() => close.IsVisible = true);
            phone.Tap("ImgExit");
            // Leaving refunds the seat's buy-in, so alice's chips return to the 2500 she had
            // before sitting, and every seat of the table is free.
            Assert.True(phone.WaitFor(() => Fixture.Server.State.FindPlayer("alice123").PlayerChip == 2500));
            Assert.All(Fixture.Server.State.RummyTables[tableId].Seats, seat => Assert.True(seat.IsFree));
        }

        [Fact]
        public void TableMenuShareSharesTheTableId()
        {
            var (phone, tableId) = RummyTableTests.OpenTable(Fixture);
            phone.Tap("IconMenu");
            phone.Tap("Share");
            // Share writes a "[share]" line with the table id to the phone's log lines.
            Assert.True(phone.WaitFor(() => phone.Lines.Contains("[share] CallaLio Id : " + tableId)));
        }

        [Fact]
        public void TableMenuIconTogglesTheMenuAndTopUpAddsToTheSeat()
        {
            var (phone, tableId) = SitAtTable();
            // The menu is read as a private field of the table page; the menu icon makes it
            // visible and the top-up box hides it again.
            var menu = TableField<View>(phone, "objMenuOption");
            phone.Tap("IconMenu");
            Assert.True(phone.WaitFor(() => menu.IsVisible));
            phone.Tap("BoxViewTopUP");
            Assert.True(phone.WaitFor(() => !menu.IsVisible));
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyCreditForm && phone.Screen().Contains("lblCurrentSlidervalue: 80"), 5000));
            phone.Tap("ImgConfirm");
            // Seats is zero-based, so Seats[2] is seat 3. The seat goes from 80 to 880 and the
            // chips from 2420 (2500 less the 80 buy-in) to 1620, so the top-up moves 800.
            Assert.True(phone.WaitFor(() => Fixture.Server.State.RummyTables[tableId].Seats[2].Credit == 880 && phone.TopPage is RummyGameTableView));
            Assert.Equal(1620, Fixture.Server.State.FindPlayer("alice123").PlayerChip);
        }

        [Fact]
        public void TableSeatBuyInAtDealsSeatsWithTheAmountOrCancelFreesTheSeat()
        {
            var alice = Fixture.Server.State.FindPlayer("alice123");
            alice.PlayerChip = 2500;
            var (phone, tableId) = RummyTableTests.OpenTable(Fixture, "15");
            // The server seat is held so the test can watch its reservation and credit directly.
            var seat = Fixture.Server.State.RummyTables[tableId].Seat(3);
            using var bob = new TableClient(Fixture.Server.RummyPort, "bobsmith", tableId);
            // bob joins the same table as a second client so he receives alice's seating
            // broadcast.
            bob.WaitFor("SETDETAILS|6");
            Assert.True(phone.WaitFor(() => ModCommon.IsGameTableOpen));
            phone.Tap("Seat 3");
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyCreditForm && phone.Screen().Contains("lblCurrentSlidervalue: 80")));
            // Opening the buy-in form reserves seat 3 for alice; closing the form clears the
            // reservation and frees the seat.
            Assert.Equal(alice, seat.ReservedBy);
            phone.Tap("ImgClosePopupSeatOnTable");
            Assert.True(phone.WaitFor(() => seat.ReservedBy == null));
            Assert.True(seat.IsFree);

            phone.Tap("Seat 3");
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyCreditForm && phone.Screen().Contains("lblCurrentSlidervalue: 80")));
            phone.Tap("ImgSeatOnTable");
            // bob's broadcast carries seat 3, alice's id 1001, her name and the 80 buy-in.
            Assert.Equal("SETDETAILS|3|1001|alice123|80|False|alice123|", bob.WaitFor("SETDETAILS|3|1001"));
            Assert.Equal((80, 2420), (seat.Credit, alice.PlayerChip));
            // The seat holds 80 and alice has 2420 left (2500 − 80), and the app's own chip count
            // catches up to 2420.
            Assert.True(phone.WaitFor(() => App.objMainUserViewModel.PlayerChip == 2420));
        }

        [Fact]
        public void TourneyTableDealRejectIsKept()
        {
            var (phone, tableId) = RummyTableTests.OpenTable(Fixture, "17");
            var deal = TableField<TourneyDealDetailsView>(phone, "TourneyDealView");
            // The deal view is a private field of the table page; it is loaded and made visible on
            // the UI thread.
            phone.Main.Invoke(() => { deal.LoadTourneyDealInfo("1]alice123-500|2]bobsmith-300", 30, 0); deal.IsVisible = true; });
            phone.Wait(100);
            phone.Tap("ImgReject");
            // The server records alice's answer to the deal as a rejection.
            Assert.True(phone.WaitFor(() => Fixture.Server.State.RummyTables[tableId].DealAnswers.TryGetValue("alice123", out bool accepted) && !accepted));
        }
    }
}
