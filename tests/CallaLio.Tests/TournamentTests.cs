/*
 * Drives the app's tournament screens through a simulated phone against an in-process game server.
 * It checks what the lobby, details and registration screens show and what the server's state
 * holds afterwards. Each test logs in through LogInAndTap, which reseeds the server's tournaments
 * under the state's lock. Tests then mostly poll the screen or the server with WaitFor. Rows and
 * Named read the lists and labels of the page on top on the app's main thread. Tests that change
 * shared state (ModCommon lists, player chips) put it back in finally blocks, because every test
 * in the collection shares one fixture.
 */
using AndroidHost;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.GlobalTournaments;
using CallaLio.Views.Lobby;
using System.Collections;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace CallaLio.Tests
{
    /// <summary>
    /// xUnit runs the classes of the "phone" collection one after another and hands them the same
    /// PhoneFixture, so the server, the app and the statics it changes persist from test to test.
    /// </summary>
    [Collection("phone")]
    public class TournamentTests
    {
        readonly PhoneFixture Fixture;
        public TournamentTests(PhoneFixture fixture) { Fixture = fixture; }

        /// <summary>Logs in with the tournaments as seeded and the home flags of a fresh start, then taps a home tile.</summary>
        Phone LogInAndTap(string tile, string user = "alice123", string password = "Alice@123")
        {
            // Taken under the state's lock, like the other writes to server state here, so the
            // seeding never overlaps another use of that lock.
            lock (Fixture.Server.State.Lock)
                Fixture.Server.State.SeedTournaments();
            // The view model is static, so an earlier test may have set these; both go back to
            // false, as on a fresh start.
            App.objMainUserViewModel.IsSitNGO = App.objMainUserViewModel.IsTourney = false;
            var phone = Fixture.LogIn(user, password);
            // A notification banner may appear after login. It is waited for only 2000 ms and
            // dismissed with Back if it shows, so its absence does not fail the test.
            if (phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners", 2000))
                phone.Back();
            // Whether or not the banner showed, the home lobby must then be on top.
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "HomeLobby"));
            // A null tile leaves the phone on Home, which OpenWithId and the balance test rely on.
            if (tile != null)
            {
                phone.Tap(tile);
                Assert.True(phone.WaitFor(() => phone.TopPage is NewTourneyLobby));
            }
            return phone;
        }

        /// <summary>A named view of the page on top: by its name scope, else by its field (pages built in code).</summary>
        static T Named<T>(Phone phone, string name) where T : Element => phone.Main.Invoke(() =>
        {
            var page = phone.TopPage;
            // The name scope covers pages built from XAML. For pages built in code, the same name
            // is looked up as an instance field, public or not. If neither exists, the null from
            // GetValue casts to null, so callers get null rather than an exception.
            return page.FindByName<T>(name) ?? (T)page.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)?.GetValue(page);
        });

        /// <summary>
        /// Reads the list's ItemsSource on the main thread and copies it to an array that callers
        /// can count and filter. An unset ItemsSource reads as no rows, so WaitFor keeps polling
        /// while the list loads.
        /// </summary>
        static object[] Rows(Phone phone, string list) => phone.Main.Invoke(() => ((Named<ListView>(phone, list).ItemsSource as IEnumerable) ?? new object[0]).Cast<object>().ToArray());

        [Fact]
        public void RummyTourneyLobby()
        {
            var phone = LogInAndTap("btnRummyTourney");
            // Every seeded rummy tournament must appear on the lobby's opening tab.
            Assert.True(phone.WaitFor(() => Rows(phone, "RummyTourneyList").Length == Fixture.Server.State.RummyTourneys.Count));

            phone.Tap("FREE");
            // The expected FREE rows are the server's zero-fee tournaments in the server's order.
            // SequenceEqual therefore checks both the order and that no cash tournament remains.
            var free = Fixture.Server.State.RummyTourneys.Where(t => t.EntryFee == 0).Select(t => t.TournamentId).ToArray();
            Assert.True(phone.WaitFor(() => Rows(phone, "RummyTourneyList").Cast<RummyTournamentList>().Select(r => r.TournamentId).SequenceEqual(free)));
        }

        [Fact]
        public void PokerTourneyLobby()
        {
            var phone = LogInAndTap("btnPokerTourney");
            // "Poker Tourney" opens on the Omaha tab.
            Assert.True(phone.WaitFor(() => Rows(phone, "TourneyList1").Length > 0 && Rows(phone, "TourneyList1").Cast<MTTGameTable>().All(t => t.GameType == "OH")));

            phone.Tap("BtnAllGames");
            // After All Games, the distinct game types, sorted, must be exactly OH and TX: both
            // kinds present and nothing else.
            Assert.True(phone.WaitFor(() => Rows(phone, "TourneyList1").Cast<MTTGameTable>().Select(t => t.GameType).Distinct().OrderBy(g => g).SequenceEqual(new[] { "OH", "TX" })));
        }

        [Fact]
        public void PokerTournamentTableOpensOnTheGameTab()
        {
            var phone = LogInAndTap("btnPokerTourney");
            Assert.True(phone.WaitFor(() => Rows(phone, "TourneyList1").Length > 0));
            // Picking the first tournament opens its details, whose table list must hold two rows.
            phone.Pick("TourneyList1", 0);
            Assert.True(phone.WaitFor(() => phone.TopPage is TournamentGameDetails && Rows(phone, "TourneyDetailsListView").Length == 2));
            phone.Pick("TourneyDetailsListView", 1);
            // Picking the second row must open a game table whose view model names it Omaha Open
            // 2.
            Assert.True(phone.WaitFor(() => phone.TopPage is CallaLio.Views.GameTables.GameTable table && ((CallaLio.ViewModels.GameTables.GameTablesViewModel)table.BindingContext).TableName == "Omaha Open 2"));
            // The opened table must also be in ModCommon's active game list under "202-2", with
            // the player marked seated.
            Assert.True(ModCommon.ActiveGameList["202-2"] is TourneyTableData row && row.IsPlayerSeated);
        }

        [Fact]
        public void PokerTournamentDetailsRefusesATableOverTheLimit()
        {
            var phone = LogInAndTap("btnPokerTourney");
            Assert.True(phone.WaitFor(() => Rows(phone, "TourneyList1").Length > 0));
            phone.Pick("TourneyList1", 0);
            Assert.True(phone.WaitFor(() => Rows(phone, "TourneyDetailsListView").Length == 2));
            // MaxTableOpenCount placeholder entries put the count at the limit before a table is
            // picked; with a limit of 4, these are open-0 to open-3.
            for (int i = 0; i < ModCommon.MaxTableOpenCount; i++)
                ModCommon.ActiveGameList["open-" + i] = new object();
            try
            {
                phone.Pick("TourneyDetailsListView", 0);
                // The refusal is a toast naming the limit, and the details page must stay on top.
                Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "You can play " + ModCommon.MaxTableOpenCount + " tables at a time!!!"));
                Assert.True(phone.TopPage is TournamentGameDetails);
            }
            finally
            {
                // Cleared in finally because the list is static, and a failed assertion would
                // otherwise leave later tests at the limit.
                ModCommon.ActiveGameList.Clear();
            }
        }

        /// <summary>From Home to a rummy tournament's details, on the lobby's tab (ALL, FREE or CASH).</summary>
        Phone OpenRummyTourney(string tab, string id, string user = "alice123", string password = "Alice@123")
        {
            var phone = LogInAndTap("btnRummyTourney", user, password);
            Assert.True(phone.WaitFor(() => Rows(phone, "RummyTourneyList").Length > 0));
            phone.Tap(tab);
            // The tab's list is in when its rows are those of the tab (ALL: every tournament).
            Assert.True(phone.WaitFor(() => Rows(phone, "RummyTourneyList").Cast<RummyTournamentList>().Select(r => r.EntryFee == "0.00" ? "FREE" : "CASH").Distinct().SequenceEqual(new[] { tab }) || (tab == "ALL" && Rows(phone, "RummyTourneyList").Length == Fixture.Server.State.RummyTourneys.Count)));
            PickTourney(phone, id);
            // The details page counts as loaded once its screen text shows this tournament's id.
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyTournamentGameDetails && phone.Screen().Contains("Tournament ID : " + id)));
            // The Details tab loads first; the other tabs load once it is in.
            Assert.True(phone.WaitFor(() => Rows(phone, "RummyTourneyDetailsList").Length > 0));
            return phone;
        }

        static void PickTourney(Phone phone, string id)
        {
            int row = -1;
            // row is assigned inside the polled lambda, so it keeps the last index found.
            // FindIndex gives -1 until the tournament's row has loaded, which keeps WaitFor
            // polling.
            Assert.True(phone.WaitFor(() => (row = System.Array.FindIndex(Rows(phone, "RummyTourneyList"), r => ((RummyTournamentList)r).TournamentId == id)) >= 0));
            phone.Pick("RummyTourneyList", row);
        }

        /// <summary>
        /// Reads the status from the shared view model's TournamentState rather than from the page;
        /// the tests compare it with the status button's label.
        /// </summary>
        string StatusButton(Phone phone) => App.objMainUserViewModel.TournamentState;

        [Fact]
        public void RummyTournamentDetails()
        {
            var phone = OpenRummyTourney("CASH", "102");
            Assert.Equal("Register", StatusButton(phone));
            Assert.Contains("Register", phone.Screen());

            phone.Tap("TableRummylbl");
            // The Players tab of tournament 102 must list carolplay and no one else.
            Assert.True(phone.WaitFor(() => Rows(phone, "RummyTourneyPlayersList").Cast<RummyTourneyPlayersList>().Select(p => p.PlayerName).SequenceEqual(new[] { "carolplay" })));
            phone.Tap("RewardsRummyTxt");
            // The Rewards tab must show three prize rows.
            Assert.True(phone.WaitFor(() => Rows(phone, "RummyTourneyPrizesList").Length == 3));
        }

        [Fact]
        public void RegisterRummy()
        {
            var phone = OpenRummyTourney("CASH", "102");
            // The balance is read before tapping, so the entry fee can be checked as an exact
            // difference.
            double before = Fixture.Server.State.FindPlayer("alice123").PlayerChip;
            phone.Tap("Register");
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyRegTournament));
            phone.Tap("Ok");
            Assert.True(phone.WaitFor(() => StatusButton(phone) == "Unregister" && phone.TopPage is RummyTournamentGameDetails));
            // Registering for 102 takes 100 chips and adds the player to the server's list.
            Assert.Equal(before - 100, Fixture.Server.State.FindPlayer("alice123").PlayerChip);
            Assert.Contains("alice123", Fixture.Server.State.FindRummyTourney("102").Players);
        }

        [Fact]
        public void RegisterRummyWithNoBalanceToasts()
        {
            var player = Fixture.Server.State.FindPlayer("alice123");
            double balance = player.PlayerChip;
            // The chips are zeroed on the server's player object and restored in finally, so later
            // tests keep their balance.
            player.PlayerChip = 0;
            try
            {
                var phone = OpenRummyTourney("CASH", "102");
                phone.Tap("Register");
                // With no balance the app toasts, and the details page must stay on top.
                Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "Not enough balance."));
                Assert.True(phone.TopPage is RummyTournamentGameDetails);
            }
            finally
            {
                player.PlayerChip = balance;
            }
        }

        [Fact]
        public void RegisterRummyRefusedByTheServerStaysRegister()
        {
            var phone = OpenRummyTourney("CASH", "102");
            // The tournament fills up before the player confirms.
            lock (Fixture.Server.State.Lock)
                Fixture.Server.State.FindRummyTourney("102").Players.AddRange(new[] { "p1", "p2", "p3", "p4", "p5" });
            phone.Tap("Register");
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyRegTournament));
            phone.Tap("Ok");
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyTournamentGameDetails));
            // A fixed 800 ms lets any late status update from the refused request arrive before
            // the status is read, since there is no event to wait on.
            phone.Wait(800);
            Assert.Equal("Register", StatusButton(phone));
            Assert.DoesNotContain("alice123", Fixture.Server.State.FindRummyTourney("102").Players);
        }

        [Fact]
        public void UnregisterRummy()
        {
            var phone = OpenRummyTourney("CASH", "102");
            lock (Fixture.Server.State.Lock)
                Fixture.Server.State.FindRummyTourney("102").Players.Add("alice123");
            // Back to the lobby and in again: the lobby now shows the player joined.
            phone.Back();
            Assert.True(phone.WaitFor(() => phone.TopPage is NewTourneyLobby));
            // The short pause lets the lobby settle before the row is picked again.
            phone.Wait(300);
            PickTourney(phone, "102");
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyTournamentGameDetails && StatusButton(phone) == "Unregister"));
            double before = Fixture.Server.State.FindPlayer("alice123").PlayerChip;
            phone.Tap("Unregister");
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyUnRegTournament));
            phone.Tap("Ok");
            Assert.True(phone.WaitFor(() => StatusButton(phone) == "Register"));
            // Unregistering refunds the 100-chip entry fee.
            Assert.Equal(before + 100, Fixture.Server.State.FindPlayer("alice123").PlayerChip);
        }

        /// <summary>The seat of the player at GameServer's table of that id, if any.</summary>
        GameServer.RummySeat SeatAt(int tableId, string user)
        {
            // Read under the same lock the tests take for server writes. Returns null when the
            // table does not exist or the player has no seat there.
            lock (Fixture.Server.State.Lock)
                return Fixture.Server.State.RummyTables.TryGetValue(tableId, out var t) ? t.Seated.FirstOrDefault(s => s.Player.UserName == user) : null;
        }

        [Fact]
        public void TakeASeat()
        {
            // Table 9103 is removed first, so the seat asserted below comes from this tap and not
            // from an earlier test.
            lock (Fixture.Server.State.Lock)
                Fixture.Server.State.RummyTables.Remove(9103);
            var phone = OpenRummyTourney("ALL", "103");
            Assert.Equal("Take Seat", StatusButton(phone));
            CreateRummyTable table = null;
            // The handler captures the table the app hands to its multi-table view. It stays null
            // if anything other than a CreateRummyTable is sent.
            ModCommon.ImplemultiTable.UpdateMultiTable += t => table = t as CreateRummyTable;
            // The toast count is taken before the tap, so the check below can show that none was
            // added.
            int toasts = phone.Toasts.Length;
            phone.Tap("Take Seat");
            Assert.True(phone.WaitFor(() => table != null && !(phone.TopPage is RummyTournamentGameDetails)));
            // The table must carry tournament 103, table 9103, game 17, the local server address,
            // money type R and the fixture's rummy port.
            Assert.Equal(("103", 9103, "17", "127.0.0.1", "R", Fixture.Server.RummyPort), (table.TournamentId, table.TableID, table.GameID, table.GameIP, table.MoneyType, table.GamePort));
            // No balance toast on the way to the table.
            Assert.Equal(toasts, phone.Toasts.Length);
            // The server must seat the player with 1000 credits.
            Assert.True(phone.WaitFor(() => SeatAt(9103, "alice123")?.Credit == 1000));
        }

        [Fact]
        public void TakeASeatRefusedOnceNoLongerJoined()
        {
            lock (Fixture.Server.State.Lock)
                Fixture.Server.State.RummyTables.Remove(9103);
            var phone = OpenRummyTourney("ALL", "103");
            Assert.Equal("Take Seat", StatusButton(phone));
            // The player leaves the tournament on the server after the page already shows Take
            // Seat. The app therefore still tries to join, and the server must turn it down.
            lock (Fixture.Server.State.Lock)
                Fixture.Server.State.FindRummyTourney("103").Players.Remove("alice123");
            phone.Tap("Take Seat");
            // The refusal is seen only in the server log, and the player must have no seat.
            Assert.True(phone.WaitFor(() => Fixture.Server.Log.Contains("table 9103 tournament 103 refused")));
            Assert.Null(SeatAt(9103, "alice123"));
        }

        /// <summary>Logs in and opens a screen that nothing in the app opens, with a tournament id.</summary>
        Phone OpenWithId(string screen, string id)
        {
            // With no tile the phone stays on Home, and the screen is then opened by its type
            // name.
            var phone = LogInAndTap(null);
            phone.Open(screen, id);
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == screen));
            return phone;
        }

        /// <summary>Waits until the screen has asked the server whether the player may register.</summary>
        void WaitForRegStatus(Phone phone, string id)
        {
            // The server logs the register-status request with the tournament id and user; tapping
            // before that line appears would race the reply.
            Assert.True(phone.WaitFor(() => Fixture.Server.Log.Contains("GetRegAllowedStatus " + id + " alice123")));
            // The extra 200 ms gives the app time to apply the reply.
            phone.Wait(200);
        }

        [Fact]
        public void ConfirmAPokerRegistration()
        {
            var alice = Fixture.Server.State.FindPlayer("alice123");
            // The log is cleared, so the wait matches this opening's request and not one from an
            // earlier test.
            Fixture.Server.Log.Clear();
            var phone = OpenWithId("TournamentAlert", "201");
            double before = alice.PlayerChip;
            WaitForRegStatus(phone, "201");
            phone.Tap("BtnWithdrawMoney");
            // Confirming must register the player for 201 and close the alert, taking the 100-chip
            // fee.
            Assert.True(phone.WaitFor(() => Fixture.Server.State.FindPokerTourney("201").IsRegistered("alice123") && !(phone.TopPage is TournamentAlert)));
            Assert.Equal(before - 100, alice.PlayerChip);

            // A second opening, with the player now registered, must answer with the
            // already-registered toast.
            Fixture.Server.Log.Clear();
            phone.Open("TournamentAlert", "201");
            WaitForRegStatus(phone, "201");
            phone.Tap("BtnWithdrawMoney");
            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "You are already Registered for this tournament"));
        }

        [Fact]
        public void PayAndRegister()
        {
            Fixture.Server.Log.Clear();
            var phone = OpenWithId("TournamentRegistration", "201");
            WaitForRegStatus(phone, "201");
            // The registration screen must show the 100 entry fee in rupees.
            Assert.Contains("₹ 100", phone.Screen());
            phone.Tap("BtnOk");
            Assert.True(phone.WaitFor(() => Fixture.Server.State.FindPokerTourney("201").IsRegistered("alice123") && !(phone.TopPage is TournamentRegistration)));
        }

        [Fact]
        public void TheBalanceShowsWithOneSign()
        {
            // Set before login, so both screens show 2500.
            Fixture.Server.State.FindPlayer("alice123").PlayerChip = 2500;
            var phone = LogInAndTap(null);
            // The lobby's header, then the registration's balance, both through the currency converter.
            Assert.Contains(": ₹ 2,500.00\n", phone.Screen());
            phone.Open("TournamentRegistration", "201");
            // Matching ": ₹ 2,500.00" fails if a second sign sits between the colon and the
            // amount; the newline requires the amount to end the line.
            Assert.True(phone.WaitFor(() => phone.TopPage is TournamentRegistration && phone.Screen().Contains(": ₹ 2,500.00\n")));
        }

        [Fact]
        public void UnregisterPoker()
        {
            var alice = Fixture.Server.State.FindPlayer("alice123");
            var phone = OpenWithId("UnregisterTournament", "201");
            // The registration is added on the server after the screen has opened, under the lock.
            lock (Fixture.Server.State.Lock)
                Fixture.Server.State.FindPokerTourney("201").Registered.Add("alice123");
            double before = alice.PlayerChip;
            phone.Tap("lblBtnConfirm");
            Assert.True(phone.WaitFor(() => !Fixture.Server.State.FindPokerTourney("201").IsRegistered("alice123")));
            // Confirming refunds the 100-chip fee.
            Assert.Equal(before + 100, alice.PlayerChip);
        }

        [Fact]
        public void BountyInfo()
        {
            var phone = OpenWithId("BountyTournamentInfo", "203");
            // Knockout tournament 203 must show its bounty pool label but hide the per-player
            // bounty label.
            Assert.True(phone.WaitFor(() => Named<Label>(phone, "LblBountyPool").IsVisible));
            Assert.False(Named<Label>(phone, "LblBountyPlayer").IsVisible);
            Assert.Contains("KNOCKOUT", phone.Screen());
        }

        [Fact]
        public void RunningTournamentResult()
        {
            var phone = OpenWithId("RunningTourneyInfo", "202");
            // The entry list must hold exactly these three players, in this order.
            Assert.True(phone.WaitFor(() => Rows(phone, "EntryListView").Cast<TourneyPlayerData>().Select(p => p.Players).SequenceEqual(new[] { "bobsmith", "alice123", "carolplay" })));
        }

        [Fact]
        public void QuickJoinRunningTournaments()
        {
            // The quick-join popup is opened without a tournament id.
            var phone = OpenWithId("AutoPopupTournament", null);
            Assert.True(phone.WaitFor(() => Rows(phone, "ActiveTourneyList").Length == 1));
            CreateRummyTable table = null;
            ModCommon.ImplemultiTable.UpdateMultiTable += t => table = t as CreateRummyTable;
            // Joining without touching the row opens tournament 103's table, which shows the one
            // row starts ticked.
            phone.Tap("ImgJoin");
            Assert.True(phone.WaitFor(() => table != null && !(phone.TopPage is AutoPopupTournament)));
            Assert.Equal(("103", 9103, "127.0.0.1", "R"), (table.TournamentId, table.TableID, table.GameIP, table.MoneyType));
        }

        [Fact]
        public void QuickJoinWithNoneTickedToasts()
        {
            var phone = OpenWithId("AutoPopupTournament", null);
            Assert.True(phone.WaitFor(() => Rows(phone, "ActiveTourneyList").Length == 1));
            // Picking the only row and then joining must give the nothing-selected toast, so the
            // pick clears that row's tick.
            phone.Pick("ActiveTourneyList", 0);
            phone.Tap("ImgJoin");
            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "Please select tournament to join!"));
        }

        [Fact]
        public void QuickJoinLetsAPokerTableReachTheLimit()
        {
            // Logs in as carolplay and stays on Home.
            var phone = LogInAndTap(null, "carolplay", "Carol!2024");
            // A ticked running Omaha tournament 202 is added to the static running list; the popup
            // must then show exactly one row.
            ModCommon.RunningTourneyList.Add(new RunningTourneyItem { IsTourneyChecked = true, GameID = "2", TournamentId = "202", TournamentName = "Omaha Open" });
            // Starting at 1 adds MaxTableOpenCount - 1 entries, one short of the limit; with a
            // limit of 4, these are open-1 to open-3. Joining must still open the table that
            // reaches the limit.
            for (int i = 1; i < ModCommon.MaxTableOpenCount; i++)
                ModCommon.ActiveGameList["open-" + i] = new object();
            try
            {
                object opened = null;
                ModCommon.ImplemultiTable.UpdateMultiTable += t => opened = t;
                phone.Open("AutoPopupTournament");
                Assert.True(phone.WaitFor(() => Rows(phone, "ActiveTourneyList").Length == 1));
                phone.Tap("ImgJoin");
                // The opened item must be a TourneyTableData for tournament 202, table 1.
                Assert.True(phone.WaitFor(() => opened is TourneyTableData table && table.Tournamentid == 202 && table.tableid == 1));
            }
            finally
            {
                // Both lists are static, so they are emptied even when an assertion fails.
                ModCommon.ActiveGameList.Clear();
                ModCommon.RunningTourneyList.Clear();
            }
        }
    }
}
