using AndroidHost;
using System;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CallaLio.Tests
{
    /// <summary>One game server and one stand-in phone for all the tests; each test starts the app anew.</summary>
    public class PhoneFixture : IDisposable
    {
        public readonly GameServer.GameServer Server = GameServer.GameServer.Start();

        /// <summary>Starts the app on its login screen.</summary>
        public Phone StartApp()
        {
            var phone = Phone.Start(Server.BaseUrl, Server.RummyPort);
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "LoginPage"));
            return phone;
        }

        /// <summary>Starts the app and logs a seeded player in, up to the lobby.</summary>
        public Phone LogIn(string userName = "alice123", string password = "Alice@123")
        {
            var phone = StartApp();
            phone.Type("txtUserName", userName);
            phone.Type("txtPassword", password);
            phone.Tap("btnLogin");
            Assert.True(phone.WaitFor(() => App.objMainUserViewModel.objAsyncSocketClient != null && Xamarin.Forms.Application.Current.MainPage.GetType().Name == "MainTabPage"));
            return phone;
        }

        public void Dispose() => Server.Dispose();
    }

    [CollectionDefinition("phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
    }
}
