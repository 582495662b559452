/*
 * Drives the logged-in app through its lobby profile screens: the settings hub and its sound,
 * general, theme, chat and language popups, plus feedback, profile, contact, logout, maintenance,
 * career, bonuses, and the lobby menu as it appears over a rummy table. Each test starts from
 * Lobby(), which logs the shared fixture's user in and clears the notifications. The test then
 * taps and picks by name on the phone, and checks the top page, the toasts, the static Settings
 * values or the fixture server's state. Settings values are static and shared, so tests that read
 * them first set them to a known value.
 */
using AndroidHost;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.Home;
using CallaLio.Views.Menu;
using CallaLio.Views.Rummy.RummyTable;
using CallaLio.ViewModels.RummyGameTable;
using System.Reflection;
using System.Collections;
using System.Linq;
using Xamarin.Forms;
using Xunit;
using Settings = CallaLio.UtilityClasses.SettingsImplementationChanges;

namespace CallaLio.Tests
{
    [Collection("phone")]
    public class ProfileTests
    {
        /// <summary>
        /// The shared phone and server from the "phone" collection; xUnit passes the same fixture
        /// to every test in this class.
        /// </summary>
        readonly PhoneFixture Fixture;
        public ProfileTests(PhoneFixture fixture) { Fixture = fixture; }

        /// <summary>Logs alice in, up to the home lobby (the notifications closed).</summary>
        Phone Lobby()
        {
            var phone = Fixture.LogIn();
            // After login the app shows either the notification banners page or the lobby
            // directly, so the wait accepts both.
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners" || phone.TopPage is HomeLobby));
            // Back is pressed only when the banners are on top; pressing it on the lobby itself is
            // avoided.
            if (!(phone.TopPage is HomeLobby))
                phone.Back();
            Assert.True(phone.WaitFor(() => phone.TopPage is HomeLobby));
            return phone;
        }

        /// <summary>
        /// Returns whether the top page's runtime type name becomes the given name, so popups whose
        /// types are not referenced here can still be matched by name.
        /// </summary>
        static bool Top(Phone phone, string name) => phone.WaitFor(() => phone.TopPage?.GetType().Name == name);

        /// <summary>
        /// Reads the named ListView's ItemsSource on the main thread and returns it as an IList.
        /// Callers poll it through WaitFor until the page has filled it.
        /// </summary>
        static IList Rows(Phone phone, string list) => phone.Main.Invoke(() => (IList)((ListView)phone.TopPage.FindByName(list)).ItemsSource);

        [Fact]
        public void LobbyMenuSettingsOpensTheHubAndHidesThePanel()
        {
            var phone = Lobby();
            // The rummy table hosts the menu as objLobbyMenuOption and hides it on OnMenuClicked.
            var menu = phone.Main.Invoke(() =>
            {
                // A standalone MenuOption is built here and its OnMenuClicked event is wired to
                // its own IsVisible, the same way the table wires objLobbyMenuOption. This lets
                // the lobby test check the hide behaviour without opening a table.
                var option = new MenuOption();
                option.OnMenuClicked += visible => option.IsVisible = visible;
                // Pushing it modally makes the option the visible screen, so the following
                // Tap("Settings") reaches its Settings entry.
                Application.Current.MainPage.Navigation.PushModalAsync(new ContentPage { Content = option });
                return option;
            });
            phone.Tap("Settings");
            Assert.True(Top(phone, "SettingPopup"));
            // The menu hides only if OnMenuClicked fires with false when Settings is tapped.
            Assert.True(phone.WaitFor(() => !menu.IsVisible));
        }

        [Fact]
        public void SettingsHubOpensSoundSettingsOnTop()
        {
            var phone = Lobby();
            phone.Open("SettingPopup");
            phone.Tap("Sound Settings");
            Assert.True(Top(phone, "SoundSettingPopupPage"));
            phone.Tap("LblBack");
            Assert.True(Top(phone, "SettingPopup"));
        }

        [Fact]
        public void GeneralSettingsSaveStoresTheTogglesAndKeepsIsPopTable()
        {
            var phone = Lobby();
            // Known starting values: DisableBtn should turn IsDisablePopup from false to true.
            // IsPopTable starts true so the test can show that saving does not reset it.
            Settings.IsDisablePopup = false;
            Settings.IsPopTable = true;
            phone.Open("SettingPopup");
            phone.Tap("General Settings");
            Assert.True(Top(phone, "GeneralSettingPopupPage"));
            phone.Tap("DisableBtn");
            phone.Tap("lblSaveButton");
            // Saving returns to the settings hub rather than the lobby, unlike the sound, chat and
            // language popups.
            Assert.True(Top(phone, "SettingPopup"));
            Assert.True(Settings.IsDisablePopup);
            Assert.True(Settings.IsPopTable);
            Assert.Contains("General settings saved successfully!!!", phone.Toasts);
        }

        [Fact]
        public void SoundSettingsSaveMapsTheChosenSoundsToTheFlags()
        {
            var phone = Lobby();
            // All four flags are cleared by chained assignment, so only what the save writes can
            // make any of them true.
            Settings.IsMuteAll = Settings.IsTurnEnd = Settings.IsYourTurn = Settings.IsPlayerFold = false;
            phone.Open("SoundSettingPopupPage");
            Assert.True(phone.WaitFor(() => Rows(phone, "SoundList") != null));
            phone.Pick("SoundList", 0); // ENDTURN
            phone.Tap("lblSaveButton");
            Assert.True(phone.WaitFor(() => phone.TopPage is HomeLobby));
            Assert.True(Settings.IsTurnEnd);
            // Picking only ENDTURN must leave every other sound flag false, IsChipMove included,
            // even though this test never set it.
            Assert.False(Settings.IsYourTurn || Settings.IsPlayerFold || Settings.IsMuteAll || Settings.IsChipMove);

            // Reset turns Mute All on, and a save after it keeps it.
            phone.Open("SoundSettingPopupPage");
            Assert.True(phone.WaitFor(() => Rows(phone, "SoundList") != null));
            // Reset followed by save must end with IsMuteAll true, whatever the first save stored.
            phone.Tap("IconReset");
            phone.Tap("lblSaveButton");
            Assert.True(phone.WaitFor(() => phone.TopPage is HomeLobby));
            Assert.True(Settings.IsMuteAll);
        }

        [Fact]
        public void ThemeSettingsSaveStoresTheTableAndSendsChangeTableTheme()
        {
            var phone = Lobby();
            // The theme starts at GameTable1 and deck facecards3. Picking row 1 of TableItemList
            // should give GameTable2, while the deck name carries over to ModCommon.FaceCardName.
            Settings.TABLENAME = "GameTable1";
            Settings.CARDDECK = "facecards3";
            int themeChanges = 0;
            // A fresh object serves as the subscriber key, so the Unsubscribe in finally removes
            // only this test's handler.
            var table = new object();
            // Counts each ChangeTableTheme message sent with an App sender; exactly one is
            // expected per save.
            MessagingCenter.Subscribe<App>(table, "ChangeTableTheme", sender => themeChanges++);
            try
            {
                phone.Open("ThemeSettingPopupPage");
                phone.Pick("TableItemList", 1);
                phone.Tap("lblSaveButton");
                Assert.True(phone.WaitFor(() => themeChanges == 1));
                Assert.Equal("GameTable2", Settings.TABLENAME);
                Assert.Equal("facecards3", ModCommon.FaceCardName);
            }
            finally
            {
                // Runs even when an assertion fails, so a stale handler cannot keep counting theme
                // changes in later tests.
                MessagingCenter.Unsubscribe<App>(table, "ChangeTableTheme");
            }
        }

        [Fact]
        public void ChatSettingsSaveStoresTheColoursAndFontSize()
        {
            var phone = Lobby();
            // Clears the dealer colour so the stored "#1E90FF" can only come from picking row 4 of
            // the colour list.
            Settings.DColor = "";
            phone.Open("ChatSettingPopup");
            phone.Tap("DealerChatPicker");
            phone.Pick("ColorItemList", 4);
            phone.Tap("FontSizePicker");
            phone.Tap("Large");
            phone.Tap("lblSaveButton");
            Assert.True(phone.WaitFor(() => phone.TopPage is HomeLobby));
            Assert.Equal("#1E90FF", Settings.DColor);
            Assert.Equal("Large", Settings.ChatFontSizeText);
            // Choosing "Large" stores both the label and the numeric size "16" as strings.
            Assert.Equal("16", Settings.ChatFontSize);
        }

        [Fact]
        public void LanguagesSaveTellsItCannotAndCloses()
        {
            var phone = Lobby();
            phone.Open("MultiLanguagePopup");
            phone.Tap("chkHebrew");
            phone.Tap("ImgSave");
            Assert.True(phone.WaitFor(() => phone.TopPage is HomeLobby));
            // The save still closes the popup back to the lobby and shows this toast for the
            // Hebrew choice.
            Assert.Contains("Unable to set language", phone.Toasts);
        }

        [Fact]
        public void FeedbackIsSentAndShownInTheHistoryButABlankOneIsRefused()
        {
            var phone = Lobby();
            // The server's feedback count before sending; the assertion below expects exactly one
            // more after the non-blank send.
            int kept = Fixture.Server.State.Feedbacks.Count;
            phone.Open("SendFeedback");
            phone.Tap("btnSendFeedback");
            // LastOrDefault matches only the newest toast, so an older identical toast from
            // another test cannot satisfy the wait.
            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "Please enter your feedback"));
            phone.Type("txtFeedbackMessage", "The table froze");
            phone.Tap("btnSendFeedback");
            Assert.True(phone.WaitFor(() => phone.TopPage is HomeLobby));
            Assert.Equal(kept + 1, Fixture.Server.State.Feedbacks.Count);

            phone.Open("FeedbackRecordList");
            // The history list is polled until it has at least one row, because it fills after the
            // page opens.
            Assert.True(phone.WaitFor(() => Rows(phone, "FeedBackListView")?.Count > 0));
            phone.Pick("FeedBackListView", 0);
            Assert.True(Top(phone, "DetailedFeedbackMessage"));
            // Opening the first row must show the text just sent, so the history reaches the
            // server's newest entry.
            Assert.Contains("The table froze", phone.Screen());
        }

        [Fact]
        public void ProfileShowsTheServersBalanceAndContactMailsSupport()
        {
            var phone = Lobby();
            // Sets the balance on the server before opening the profile, so "₹ 777.00" can only
            // appear if the page loads it from the server.
            Fixture.Server.State.FindPlayer("alice123").PlayerChip = 777;
            phone.Tap("alice123");
            Assert.True(Top(phone, "ProfilePage"));
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("₹ 777.00")));
            phone.Tap("lblContact");
            Assert.True(Top(phone, "ContactPopup"));
            phone.Tap("lblPokerEmail");
            // Tapping the support label must have the phone open a mailto link, recorded on its
            // log lines.
            Assert.Contains("[open] mailto:care@cardgame.example", phone.Lines);
        }

        /// <summary>Yes on the logout popup, then the server's and the phone's state.</summary>
        void AssertLoggedOutAndClosed(Phone phone, int closed, int logouts)
        {
            // closed is the count of "[app] closed" lines taken before the action, so exactly one
            // new close is expected.
            Assert.True(phone.WaitFor(() => phone.Lines.Count(l => l == "[app] closed") == closed + 1));
            // Skips the logouts recorded before this action; Single fails unless exactly one new
            // logout arrived, and it must be for user id 1001, the id the table tests see for
            // alice123.
            Assert.Equal(1001L, Fixture.Server.State.Logouts.Skip(logouts).Single());
            // The app's socket client is dropped on logout.
            Assert.Null(App.objMainUserViewModel.objAsyncSocketClient);
            // Polls until the server's lobby connections no longer include alice123.
            Assert.True(phone.WaitFor(() => Fixture.Server.LobbyClients.All(c => c.UserName != "alice123")));
        }

        [Fact]
        public void LogoutYesLogsOutClosesTheSocketAndTheApp()
        {
            var phone = Lobby();
            // Baselines for AssertLoggedOutAndClosed, taken before the popup opens.
            int closed = phone.Lines.Count(l => l == "[app] closed"), logouts = Fixture.Server.State.Logouts.Count;
            int heard = 0;
            // A handler on SETPROFILEPAGE that is still registered when the message is sent after
            // logout would make heard non-zero.
            MessagingCenter.Subscribe<App>(this, "SETPROFILEPAGE", sender => heard++);
            phone.Open("SwitchAccountPopup", "LOGOUT");
            Assert.Contains("Do you really want to Logout?", phone.Screen());
            phone.Tap("ImgYes");
            AssertLoggedOutAndClosed(phone, closed, logouts);
            // Nothing answers the app's messages any more.
            phone.Main.Invoke(() => MessagingCenter.Send((App)Application.Current, "SETPROFILEPAGE"));
            Assert.Equal(0, heard);
        }

        [Fact]
        public void MaintenanceOkLogsOutAndClosesTheApp()
        {
            var phone = Lobby();
            int closed = phone.Lines.Count(l => l == "[app] closed"), logouts = Fixture.Server.State.Logouts.Count;
            // Opens the version popup in its maintenance mode; its OK image performs the same
            // logout and close as the logout popup.
            phone.Open("UpdateAppVersion", "MAINTANANCE");
            phone.Tap("ImgMaintanance");
            AssertLoggedOutAndClosed(phone, closed, logouts);
        }

        [Fact]
        public void CareerShowsOnlyTheChosenVariantsFiguresAndSessions()
        {
            var phone = Lobby();
            phone.Open("Career");
            // The Texas view lists two sessions; switching to Omaha must cut the list to its
            // single OM-7003 row.
            Assert.True(phone.WaitFor(() => Rows(phone, "ReportList")?.Count == 2));
            Assert.Contains("28%", phone.Screen()); // Texas VPIP: 56 of 200 hands
            phone.Tap("Omaha");
            Assert.True(phone.WaitFor(() => Rows(phone, "ReportList")?.Count == 1));
            Assert.Equal("OM-7003", ((CareerRecord)Rows(phone, "ReportList")[0]).Sessionid);
            Assert.Contains("40%", phone.Screen()); // Omaha VPIP: 20 of 50 hands
        }

        [Fact]
        public void BonusesListTheSkinsLiveBonusesAndMyTabHidesThem()
        {
            var phone = Lobby();
            phone.Open("BonusPage");
            Assert.True(phone.WaitFor(() => Rows(phone, "AvailableBonusList")?.Count == 2));
            // Reads the bound BonusDetails rows and keeps only their codes, in list order.
            var codes = Rows(phone, "AvailableBonusList").Cast<BonusDetails>().Select(b => b.BonusCode);
            Assert.Equal(new[] { "WELCOME100", "RELOAD25" }, codes); // not the expired one, nor another skin's
            phone.Tap("My Bonuses");
            Assert.DoesNotContain("AvailableBonusList", phone.Screen());
            Assert.Contains("MyBonusList", phone.Screen());
        }

        /// <summary>
        /// Reads a non-public instance field of the table view by reflection on the main thread. If
        /// the field is renamed, GetField returns null and the call throws.
        /// </summary>
        static T TableField<T>(Phone phone, string name) => phone.Main.Invoke(() =>
            (T)typeof(RummyGameTableView).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(phone.TopPage));

        [Fact]
        public void TableMenuIconShowsTheLobbyMenuAndSettingsHidesIt()
        {
            // Opens a table with game id 13, the helper's other case besides 12 and 17.
            var (phone, _) = RummyTableTests.OpenTable(Fixture, "13");
            // The table's own lobby menu instance, so the test watches the same view the table
            // shows and hides.
            var menu = TableField<View>(phone, "objLobbyMenuOption");
            phone.Tap("IconMenu");
            Assert.True(phone.WaitFor(() => menu.IsVisible));
            phone.Tap("Settings");
            Assert.True(Top(phone, "SettingPopup"));
            Assert.True(phone.WaitFor(() => !menu.IsVisible));
        }

        [Fact]
        public void TableTakesTheThemeSavedInThemeSettings()
        {
            // Starts from GameTable1 so the table's initial background and the change to
            // GameTable2 are both checked.
            Settings.TABLENAME = "GameTable1";
            var (phone, _) = RummyTableTests.OpenTable(Fixture);
            // Keeps the table's view model from before the theme popup opens, so the final wait
            // shows the existing table picking up the change.
            var vm = phone.Main.Invoke(() => (RummyGameTableViewModel)phone.TopPage.BindingContext);
            Assert.Equal("GameTable1", vm.TableBackground);
            phone.Open("ThemeSettingPopupPage");
            phone.Pick("TableItemList", 1);
            phone.Tap("lblSaveButton");
            Assert.True(phone.WaitFor(() => vm.TableBackground == "GameTable2"));
        }
    }
}
