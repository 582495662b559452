using CallaLio.Views.Home;
using CallaLio.Views.Lobby;
using CallaLio.ViewModels.Lobby;
using System.Linq;
using System.Reflection;
using Xunit;

namespace CallaLio.Tests
{
    [Collection("phone")]
    public class LobbyTests
    {
        readonly PhoneFixture Fixture;
        public LobbyTests(PhoneFixture fixture) { Fixture = fixture; }

        /// <summary>Logs a player in and closes the notifications popup, up to HomeLobby.</summary>
        AndroidHost.Phone Home(string user = "alice123", string password = "Alice@123")
        {
            var phone = Fixture.LogIn(user, password);
            if (phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners", 3000))
                phone.Back();
            Assert.True(phone.WaitFor(() => phone.TopPage is HomeLobby));
            return phone;
        }

        static GameLobbyViewModel Vm(AndroidHost.Phone phone) =>
            (GameLobbyViewModel)phone.Main.Invoke(() => phone.TopPage.BindingContext);

        [Fact]
        public void HomeChooseAGame()
        {
            var phone = Home();
            phone.Tap("Real Money");
            Assert.True(phone.WaitFor(() => phone.TopPage is NewGameLobby));
            var vm = Vm(phone);
            Assert.Equal("R", vm.SelGameType);
            Assert.Equal("12", vm.GameID);
            phone.Back();
            Assert.True(phone.WaitFor(() => phone.TopPage is HomeLobby));
        }

        [Fact]
        public void HomeAfterLogin()
        {
            var phone = Fixture.LogIn();
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners"));
            phone.Tap("ImgClosePopup");
            Assert.True(phone.WaitFor(() => phone.TopPage is HomeLobby));
            Assert.Contains(Fixture.Server.BaseUrl + "/APP/mobile/topbanner-android.asp", phone.Screen());
            phone.Tap("ImgBell");
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners"));
            Fixture.Server.SendAdminMessage("Tables close at 2 AM");
            Assert.True(phone.WaitFor(() => phone.Toasts.Contains("Tables close at 2 AM")));
        }

        [Fact]
        public void HomeRewardsGift()
        {
            var phone = Home();
            Assert.True(phone.WaitFor(() => Fixture.Server.Log.Contains("GetRewardDetails alice123")));
            phone.Wait(200);
            phone.Tap("ImgGift");
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "GiftPopup"));
            Assert.Contains("Weekend Rewards", phone.Screen());
            Assert.Equal(3, CallaLio.UtilityClasses.SettingsImplementationChanges.GiftVersionCode);
        }
    }
}
