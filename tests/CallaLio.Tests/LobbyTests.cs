/*
 * Drives the app's lobbies end to end against the shared game server. Each test logs a player in,
 * taps named controls, then polls with WaitFor until the top page, its view model, the toasts or
 * the server log reach the expected state. The helpers build on each other: Home logs in and
 * clears the notifications popup, and RingList goes on to the loaded poker ring list. Rows, Tiles
 * and Vm read controls and binding contexts through phone.Main.Invoke. Settings that outlive one
 * test, such as the lobby filters and the location permission, are put back in finally blocks.
 */
using CallaLio.Views.Home;
using CallaLio.Views.Lobby;
using CallaLio.ViewModels.Lobby;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Reflection;
using Xunit;

namespace CallaLio.Tests
{
    /// <summary>
    /// Joins the "phone" collection, so xUnit gives every test class in it the same PhoneFixture
    /// instance and does not run them in parallel with each other.
    /// </summary>
    [Collection("phone")]
    public class LobbyTests
    {
        /// <summary>
        /// The fixture owns the game server whose Lobby data, State and Log the assertions compare
        /// against.
        /// </summary>
        readonly PhoneFixture Fixture;
        public LobbyTests(PhoneFixture fixture) { Fixture = fixture; }

        /// <summary>Logs a player in and closes the notifications popup, up to HomeLobby.</summary>
        AndroidHost.Phone Home(string user = "alice123", string password = "Alice@123")
        {
            // Starts a new app session and signs in; the lobby may still be covered by a
            // notifications popup at this point.
            var phone = Fixture.LogIn(user, password);
            // The popup gets at most 3000 ms. If it never appears, WaitFor returns false and Back
            // is skipped, so players who get no notifications still reach HomeLobby.
            if (phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners", 3000))
                phone.Back();
            Assert.True(Shows<HomeLobby>(phone));
            return phone;
        }

        /// <summary>Waits until a T is on top and has appeared (the phone raises Appearing on its next look).</summary>
        static bool Shows<T>(AndroidHost.Phone phone)
        {
            // The WaitFor result is kept before the pause, so the short wait never changes the
            // answer.
            bool shown = phone.WaitFor(() => phone.TopPage is T);
            phone.Wait(1);
            return shown;
        }

        /// <summary>
        /// Casts the top page's BindingContext, read on the main thread. It throws
        /// InvalidCastException unless a page bound to GameLobbyViewModel is on top, so call it
        /// only after a Shows check.
        /// </summary>
        static GameLobbyViewModel Vm(AndroidHost.Phone phone) =>
            (GameLobbyViewModel)phone.Main.Invoke(() => phone.TopPage.BindingContext);

        [Fact]
        public void HomeChooseAGame()
        {
            var phone = Home();
            // The Real Money tile is expected to open the lobby with game type "R" and game 12
            // preselected; Back must return to HomeLobby.
            phone.Tap("Real Money");
            Assert.True(Shows<NewGameLobby>(phone));
            var vm = Vm(phone);
            Assert.Equal("R", vm.SelGameType);
            Assert.Equal("12", vm.GameID);
            phone.Back();
            Assert.True(Shows<HomeLobby>(phone));
        }

        [Fact]
        public void HomeAfterLogin()
        {
            // Calls Fixture.LogIn rather than Home, so the notifications popup is still open for
            // the test to inspect and close with its own button.
            var phone = Fixture.LogIn();
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners"));
            Assert.Contains("lblNotifiHeader: Notifications", phone.Screen());
            phone.Tap("ImgClosePopup");
            Assert.True(Shows<HomeLobby>(phone));
            // The banner URL is built from the server's BaseUrl, so the home page must be pointing
            // at this server.
            Assert.Contains(Fixture.Server.BaseUrl + "/APP/mobile/topbanner-android.asp", phone.Screen());
            phone.Tap("ImgBell");
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners"));
            // A message the server pushes after login must arrive as a toast while the
            // notifications page is open.
            Fixture.Server.SendAdminMessage("Tables close at 2 AM");
            Assert.True(phone.WaitFor(() => phone.Toasts.Contains("Tables close at 2 AM")));
        }

        [Fact]
        public void HomeRewardsGift()
        {
            var phone = Home();
            // The gift tap waits until the server has logged alice123's reward request, plus 200
            // ms, so the popup opens only after the reward details have been requested.
            Assert.True(phone.WaitFor(() => Fixture.Server.Log.Contains("GetRewardDetails alice123")));
            phone.Wait(200);
            phone.Tap("ImgGift");
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "GiftPopup"));
            Assert.Contains("Weekend Rewards", phone.Screen());
            Assert.Equal(3, CallaLio.UtilityClasses.SettingsImplementationChanges.GiftVersionCode);
        }

        [Fact]
        public void RummyChooseTheTable()
        {
            var phone = Home();
            phone.Tap("Practice");
            Assert.True(Shows<NewGameLobby>(phone));
            var vm = Vm(phone);
            // Opens the Deals tab and its practice selector. The slider maximum turns positive
            // only once stakes have loaded, so the plus tap waits for it.
            phone.Tap("Deals");
            phone.Tap("ImgSelector_R_PDeals");
            Assert.True(phone.WaitFor(() => vm.DealsSliderMaxValue > 0));
            phone.Tap("BtnPlusDeals");
            // Expected stake: the second of the server's practice ("P") stakes for game 15, in
            // stored order, since one plus tap should move the slider one step from the first.
            var stake = Fixture.Server.Lobby.RummyStakes.Where(x => x.GameID == "15" && x.MoneyType == "P").ElementAt(1);
            Assert.Equal(("P", "15", 6), (vm.SelGameType, vm.GameID, vm.MaxPlayer));
            Assert.Equal((stake.Points, stake.Fees), (vm.DealsValue, vm.DealsEntryFee));
        }

        [Fact]
        public void RummyPlayNow()
        {
            // carolplay's balance is expected to fall short, so Play Now raises a toast and the
            // lobby stays on top.
            var phone = Home("carolplay", "Carol!2024");
            phone.Tap("Real Money");
            Assert.True(Shows<NewGameLobby>(phone));
            var vm = Vm(phone);
            Assert.True(phone.WaitFor(() => vm.PointsSliderMaxValue > 0));
            phone.Tap("btnCPlayNow");
            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "Not enough balance."));
            Assert.IsType<NewGameLobby>(phone.TopPage);

            // A second Home call starts a new session as alice123, whose Play Now is expected to
            // seat her.
            phone = Home();
            phone.Tap("Real Money");
            Assert.True(Shows<NewGameLobby>(phone));
            vm = Vm(phone);
            Assert.True(phone.WaitFor(() => vm.PointsSliderMaxValue > 0));
            phone.Tap("btnCPlayNow");
            // The table opens on the game tab and joins GameServer's table socket.
            Assert.True(phone.WaitFor(() => OnTable(phone)));
            // Exactly one entry is expected in the static active game list once she is seated.
            Assert.Single(ModCommon.ActiveGameList);
            Assert.True(phone.WaitFor(() => Fixture.Server.Log.Contains("rummy JOINTBL alice123")));
        }

        /// <summary>The ring tables GameTableList shows now.</summary>
        static List<RingGameTable> Rows(AndroidHost.Phone phone) => phone.Main.Invoke(() =>
            ((phone.TopPage as NewGameLobby)?.FindByName<ListView>("GameTableList").ItemsSource as IEnumerable<RingGameTable>)?.ToList() ?? new List<RingGameTable>());

        /// <summary>Logs in and opens the poker ring list, loaded.</summary>
        AndroidHost.Phone RingList(string user = "alice123", string password = "Alice@123")
        {
            // Opens the Cash lobby and waits for the view model to stop loading before selecting
            // the All tab.
            var phone = Home(user, password);
            phone.Tap("Cash");
            Assert.True(Shows<NewGameLobby>(phone));
            var vm = Vm(phone);
            Assert.True(phone.WaitFor(() => !vm.IsBusy));
            phone.Tap("ImgTabAll");
            // The expected row count follows the static LobbyFilters. With both flags off, every
            // server ring table counts. HideEmptyTbl drops tables with AvlPlayers 0, and
            // HideFullTbl drops tables where AvlPlayers has reached Maxplayers. For example, a
            // 6-seat table with 6 players counts only while HideFullTbl is off.
            Assert.True(phone.WaitFor(() => Rows(phone).Count == Fixture.Server.Lobby.RingTables.Count(t =>
                (!LobbyFilters.b_HideEmptyTbl || t.AvlPlayers > 0) && (!LobbyFilters.b_HideFullTbl || t.AvlPlayers < t.Maxplayers))));
            return phone;
        }

        [Fact]
        public void PokerRingListByGameType()
        {
            var phone = RingList();
            // The PLO tab must list exactly the server tables whose GameID is "OH", and no others.
            phone.Tap("ImgTabPLO");
            Assert.True(phone.WaitFor(() => Rows(phone).Count == Fixture.Server.Lobby.RingTables.Count(t => t.GameID == "OH")));
            Assert.All(Rows(phone), r => Assert.Equal("OH", r.GameID));
            phone.Tap("ImgTab7Card");
            // The 7 Card tab is expected to have no tables, so the empty-state image appears.
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("ImgNoDataFound")));
        }

        [Fact]
        public void PokerFilterPanel()
        {
            var phone = RingList();
            phone.Tap("ImgTabFilter");
            // The panel counts as open while its HideEmptyTbl switch is on screen; after Apply,
            // the switch is gone.
            Assert.Contains("HideEmptyTbl", phone.Screen());
            try
            {
                // The list responds to the switch before Apply: the rows shrink to the tables with
                // AvlPlayers above 0.
                phone.Tap("HideEmptyTbl");
                Assert.True(phone.WaitFor(() => Rows(phone).Count == Fixture.Server.Lobby.RingTables.Count(t => t.AvlPlayers > 0)));
                phone.Tap("BtnApplyFilter");
                Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "Game lobby settings set successfully!!!"));
                Assert.DoesNotContain("HideEmptyTbl", phone.Screen());
            }
            finally
            {
                // b_HideEmptyTbl is static and outlives this app session. Clearing it keeps
                // RingList's expected count right for the tests that follow.
                LobbyFilters.b_HideEmptyTbl = false;
            }
        }

        [Fact]
        public void PokerSortAndLayout()
        {
            var phone = RingList();
            var tables = Fixture.Server.Lobby.RingTables;
            // The first tap on the buy-in header sorts by Max_Limit ascending and the second
            // reverses it; the blinds header then sorts by Blinds ascending. The expected orders
            // come from the server data, so the lists must match entry for entry.
            phone.Tap("lblBuyInHeader");
            Assert.Equal(tables.Select(t => t.Max_Limit).OrderBy(x => x), Rows(phone).Select(r => r.Max_Limit));
            phone.Tap("lblBuyInHeader");
            Assert.Equal(tables.Select(t => t.Max_Limit).OrderByDescending(x => x), Rows(phone).Select(r => r.Max_Limit));
            phone.Tap("lblBlindsHeader");
            Assert.Equal(tables.Select(t => t.Blinds).OrderBy(x => x), Rows(phone).Select(r => r.Blinds));
            // Pinching the list is expected to switch to the FlowListView grid, which must be
            // visible and hold every server table.
            phone.Pinch("GameTableList");
            var grid = phone.Main.Invoke(() => phone.TopPage.FindByName<DLToolkit.Forms.Controls.FlowListView>("GameTableList2"));
            Assert.True(phone.Main.Invoke(() => grid.IsVisible && grid.FlowItemsSource.Count == tables.Count));
        }

        /// <summary>Picks the ring table of that name in GameTableList.</summary>
        static void PickTable(AndroidHost.Phone phone, string name) =>
            phone.Pick("GameTableList", Rows(phone).FindIndex(r => r.TableName == name));

        [Fact]
        public void PokerOpenATable()
        {
            // First a seat at a rummy table, from Play Now.
            var phone = Home();
            // Play Now first seats the player at a rummy table. Home and then Back leave that
            // table running and return to HomeLobby.
            phone.Tap("Real Money");
            Assert.True(Shows<NewGameLobby>(phone));
            Assert.True(phone.WaitFor(() => Vm(phone).PointsSliderMaxValue > 0));
            phone.Tap("btnCPlayNow");
            Assert.True(phone.WaitFor(() => OnTable(phone)));
            phone.Tap("Home");
            phone.Back();
            Assert.True(Shows<HomeLobby>(phone));
            phone.Tap("Cash");
            Assert.True(Shows<NewGameLobby>(phone));
            Assert.True(phone.WaitFor(() => Rows(phone).Count > 0));

            // While the rummy seat is held, Verified Only is refused as a second seat. Each of the
            // three named tables then opens, and Home returns to the lobby after each.
            PickTable(phone, "Verified Only");
            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "You are already seated on another table !!!"));
            foreach (var name in new[] { "Mumbai Hold'em", "Delhi Hold'em", "Goa Omaha" })
            {
                PickTable(phone, name);
                Assert.True(phone.WaitFor(() => OnTable(phone)));
                phone.Tap("Home");
                Assert.True(Shows<NewGameLobby>(phone));
            }
            // The rummy table plus three poker tables make 4, which is the cap. The next pick,
            // Pune Hi-Lo, is refused and the lobby stays on top.
            Assert.Equal(4, ModCommon.ActiveGameList.Count);
            PickTable(phone, "Pune Hi-Lo");
            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "You can play 4 tables at a time!!!"));
            Assert.IsType<NewGameLobby>(phone.TopPage);
        }

        [Fact]
        public void PasswordProtectedTable()
        {
            var phone = RingList();
            PickTable(phone, "Private Room");
            // A password table opens a password panel instead of the table.
            Assert.True(phone.WaitFor(() => phone.TopPage is PasswordProtectedPanel));
            phone.Type("Password", "guess");
            phone.Tap("ImgOK");
            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "Invalid Password !!!"));
            // The wrong entry must not remain visible after the refusal. The right password is
            // read from the server's record for the table.
            Assert.DoesNotContain("guess", phone.Screen());
            phone.Type("Password", Fixture.Server.Lobby.RingTables.Single(t => t.TableName == "Private Room").Password);
            phone.Tap("ImgOK");
            Assert.True(phone.WaitFor(() => OnTable(phone)));
        }

        [Fact]
        public void GpsTable()
        {
            var phone = RingList();
            PickTable(phone, "Local GPS Table");
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "GPSPopup"));
            Assert.Contains("Please Turn On Location Service", phone.Screen());
            phone.Tap("Don't Allow");
            // Don't Allow refuses the table with a toast and returns to the lobby.
            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "Need GPS Service To Play on this table"));
            Assert.True(Shows<NewGameLobby>(phone));
            var vm = Vm(phone);

            // Allowed, the location service is on: the table opens at the phone's location, the loader gone.
            PickTable(phone, "Local GPS Table");
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "GPSPopup"));
            // Allow only closes the popup; it takes a second pick of the table to open it.
            phone.Tap("Allow");
            Assert.True(Shows<NewGameLobby>(phone));
            PickTable(phone, "Local GPS Table");
            Assert.True(phone.WaitFor(() => OnTable(phone)));
            Assert.True(phone.WaitFor(() => !vm.IsBusy));
            // MYLATITUDE holds the latitude as a string; "37.422" is the value the test expects
            // the phone to report.
            Assert.Equal("37.422", ModCommon.MYLATITUDE);
        }

        [Fact]
        public void GpsTableWithTheLocationDeniedOpensTheAppSettings()
        {
            var phone = RingList();
            // LocationStatus is static, so the finally sets it back to Granted for the GPS tests
            // that run later.
            Plugin.Permissions.CrossPermissions.LocationStatus = Plugin.Permissions.Abstractions.PermissionStatus.Denied;
            try
            {
                PickTable(phone, "Local GPS Table");
                Assert.True(phone.WaitFor(() => phone.Screen().Contains("Permission Denied")));
                phone.Tap("Open Settings");
                // phone.Lines records the host's output; this line shows that Open Settings asked
                // for the app settings page.
                Assert.Contains("[settings] app settings", phone.Lines);
                Assert.True(Shows<NewGameLobby>(phone));
            }
            finally
            {
                Plugin.Permissions.CrossPermissions.LocationStatus = Plugin.Permissions.Abstractions.PermissionStatus.Granted;
            }
        }

        [Fact]
        public void NoTableOpensWithoutANetwork()
        {
            var phone = RingList();
            // Online is put back in finally, so a failed assertion cannot leave the phone offline.
            phone.Online = false;
            try
            {
                PickTable(phone, "Mumbai Hold'em");
                // The refusal uses ModCommon's own error text, and nothing may be added to the
                // active game list.
                Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == ModCommon.CLnoInternetConnectionError));
                Assert.True(Shows<NewGameLobby>(phone));
                Assert.Empty(ModCommon.ActiveGameList);
            }
            finally
            {
                phone.Online = true;
            }
        }

        /// <summary>A table's page shows on the game tab.</summary>
        static bool OnTable(AndroidHost.Phone phone) => phone.TopPage is CallaLio.Views.Rummy.RummyTable.RummyGameTableView || phone.TopPage is CallaLio.Views.GameTables.GameTable;

        /// <summary>Opens a rummy table with Play Now, as RummyPlayNow does; returns it.</summary>
        CreateRummyTable PlayRummy(AndroidHost.Phone phone)
        {
            phone.Tap("Real Money");
            Assert.True(Shows<NewGameLobby>(phone));
            Assert.True(phone.WaitFor(() => Vm(phone).PointsSliderMaxValue > 0));
            phone.Tap("btnCPlayNow");
            Assert.True(phone.WaitFor(() => OnTable(phone)));
            // Returns the last CreateRummyTable found among the active games' values.
            return ModCommon.ActiveGameList.Values.OfType<CreateRummyTable>().Last();
        }

        /// <summary>
        /// Reads the active-table FlowListView's items as ActiveTableTabModel. A null items source
        /// gives null, which the callers handle with ?. before counting.
        /// </summary>
        static IList<GameLobbyViewModel.ActiveTableTabModel> Tiles(AndroidHost.Phone phone) => phone.Main.Invoke(() =>
            (IList<GameLobbyViewModel.ActiveTableTabModel>)phone.TopPage.FindByName<DLToolkit.Forms.Controls.FlowListView>("ActiveTableList").FlowItemsSource);

        [Fact]
        public void ActiveTables()
        {
            var phone = Home();
            var table = PlayRummy(phone);
            phone.Tap("Active");
            Assert.True(Shows<ActiveTablePage>(phone));
            // The tiles may fill in after the page appears, so the test polls until one carries
            // the new table's TableID.
            Assert.True(phone.WaitFor(() => Tiles(phone)?.Any(t => t.TableID == table.TableID) == true));
        }

        [Fact]
        public void CloseAWatchedTable()
        {
            var phone = Home();
            phone.Tap("Active");
            Assert.True(Shows<ActiveTablePage>(phone));
            string closed = null;
            // Captures the id sent with CloseTableFromActiveList. The subscription is keyed to the
            // test instance, so the finally removes exactly this one.
            MessagingCenter.Subscribe<CallaLio.App, string>(this, "CloseTableFromActiveList", (sender, id) => closed = id);
            try
            {
                // Sending AddTourneyWatcherTables as the app adds tournament 12, table 3 to the
                // watched list without opening it.
                phone.Main.Invoke(() => MessagingCenter.Send((CallaLio.App)Application.Current, "AddTourneyWatcherTables", new TournamentInfo { Tournamentid = "12", tableid = "3", TournamentName = "Sunday Special" }));
                phone.Tap("lblWatcherTab");
                Assert.True(phone.WaitFor(() => Tiles(phone)?.Count == 1));
                phone.Main.Invoke(() =>
                {
                    var list = phone.TopPage.FindByName<ListView>("ActiveTableList");
                    var row = (ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[0];
                    // The close control is the only BoxView with a gesture recognizer in the first
                    // child layout of the row's view; its tap is raised directly.
                    var close = ((Layout<View>)((Layout<View>)row.View).Children[0]).Children.OfType<BoxView>().Single(b => b.GestureRecognizers.Count > 0);
                    close.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(close);
                });
                // The message carries the tournament id and table id joined by a hyphen, so 12 and
                // 3 give "12-3".
                Assert.Equal("12-3", closed);
                // The list is shown again, without the tile, and the loader hides.
                Assert.True(phone.WaitFor(() => Tiles(phone)?.Count == 0 && !Vm(phone).IsBusy));
                Assert.DoesNotContain("LoginPageLoder", phone.Screen());
            }
            finally
            {
                MessagingCenter.Unsubscribe<CallaLio.App, string>(this, "CloseTableFromActiveList");
            }
        }

        [Fact]
        public void OpenFromTheActiveList()
        {
            var phone = Home();
            var table = PlayRummy(phone);
            phone.Tap("Active");
            Assert.True(Shows<ActiveTablePage>(phone));
            Assert.True(phone.WaitFor(() => Tiles(phone)?.Any(t => t.TableID == table.TableID) == true));
            // Picks the tile by its index in the current list, found by TableID.
            phone.Pick("ActiveTableList", Tiles(phone).ToList().FindIndex(t => t.TableID == table.TableID));
            Assert.True(phone.WaitFor(() => OnTable(phone)));
            // Opening from the list must leave no popup over the table.
            Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
        }

        /// <summary>Opens the game lobby and shows the iPhone menu (nothing in the first commit shows it).</summary>
        AndroidHost.Phone IPhoneMenu()
        {
            var phone = Home();
            phone.Tap("Practice");
            Assert.True(Shows<NewGameLobby>(phone));
            var vm = Vm(phone);
            // The flag is set on the main thread because the view model feeds bound views.
            phone.Main.Invoke(() => vm.IsIPhoneMenuVisible = true);
            return phone;
        }

        [Fact]
        public void IPhoneMenuReloadChips()
        {
            var phone = IPhoneMenu();
            // The server and the app both start at 12 play chips, so the reload shows up as a
            // change to PlayMoneyRefill.
            Fixture.Server.State.FindPlayer("alice123").PlayerPlayChip = 12;
            phone.Main.Invoke(() => App.objMainUserViewModel.PlayerPlayChip = 12);
            phone.Tap("icon_dashboard");
            Assert.True(phone.WaitFor(() => App.objMainUserViewModel.PlayerPlayChip == GameServer.ServerState.PlayMoneyRefill));
            Assert.Contains("Chips reload successfully", phone.Toasts);
            Assert.False(Vm(phone).IsIPhoneMenuVisible);
        }

        [Fact]
        public void IPhoneMenuLogout()
        {
            var phone = IPhoneMenu();
            var vm = Vm(phone);
            phone.Tap("Logout");
            // Logout opens SwitchAccountPopup and also hides the menu.
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "SwitchAccountPopup"));
            Assert.True(phone.WaitFor(() => !vm.IsIPhoneMenuVisible));
        }
    }
}
