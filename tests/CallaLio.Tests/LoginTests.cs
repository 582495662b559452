/*
 * Exercises the login screen from a fresh app start. One test signs bobsmith in with a balance set
 * on the server and checks it on the lobby; the other enters a wrong password and expects a toast
 * while LoginPage stays on top.
 */
using CallaLio.Views.Home;
using System.Linq;
using Xunit;

namespace CallaLio.Tests
{
    [Collection("phone")]
    public class LoginTests
    {
        readonly PhoneFixture Fixture;
        public LoginTests(PhoneFixture fixture) { Fixture = fixture; }

        [Fact]
        public void LogInShowsTheLobbyWithTheServersBalance()
        {
            var phone = Fixture.StartApp();
            // The balance is set on the server before login, so the lobby must show the value the
            // server returns: 321.5 formatted as "₹ 321.50".
            Fixture.Server.State.FindPlayer("bobsmith").PlayerChip = 321.5;
            phone.Type("txtUserName", "bobsmith");
            phone.Type("txtPassword", "Bob$mith9");
            phone.Tap("btnLogin");

            // A real-money player sees the notifications first; back closes them.
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners"));
            phone.Back();
            Assert.True(phone.WaitFor(() => phone.TopPage is HomeLobby));
            var screen = phone.Screen();
            Assert.Contains("bobsmith", screen);
            Assert.Contains("₹ 321.50", screen);
        }

        [Fact]
        public void WrongPasswordShowsTheRefusalAndStaysOnLogin()
        {
            var phone = Fixture.StartApp();
            phone.Type("txtUserName", "alice123");
            phone.Type("txtPassword", "Wrong@123");
            phone.Tap("btnLogin");

            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "Invalid username or password"));
            // A refused login must not navigate away from the login page.
            Assert.Equal("LoginPage", phone.TopPage.GetType().Name);
        }
    }
}
