using AndroidHost;
using CallaLio.Views.Cashier;
using System.Linq;
using Xunit;

namespace CallaLio.Tests
{
    [Collection("phone")]
    public class CashierTests
    {
        readonly PhoneFixture Fixture;
        public CashierTests(PhoneFixture fixture) { Fixture = fixture; }

        /// <summary>Logs in, then taps the lobby's cashier icon.</summary>
        Phone OpenCashier(string user = "alice123", string password = "Alice@123")
        {
            var phone = Fixture.LogIn(user, password);
            Assert.True(phone.WaitFor(() => phone.TopPage is Views.Home.HomeLobby || phone.TopPage?.GetType().Name == "NotificationBaners"));
            if (phone.TopPage?.GetType().Name == "NotificationBaners")
                phone.Back();
            Assert.True(phone.WaitFor(() => phone.TopPage is Views.Home.HomeLobby));
            phone.Tap("imgCashier");
            Assert.True(phone.WaitFor(() => phone.TopPage is CashierHomePage));
            return phone;
        }

        [Fact]
        public void OpenTheCashierAndSwitchTabs()
        {
            var phone = OpenCashier();
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("BtnQikDeposit10000")));
            phone.Tap("RedeemBox");
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("btnRedeemVipPoints")));
            var screen = phone.Screen();
            Assert.DoesNotContain("BtnQikDeposit10000", screen);
            Assert.DoesNotContain("BtnWithdraw", screen);
        }
    }
}
