using CallaLio.UtilityClasses;
using CallaLio.Views.Home;
using System;
using Xamarin.Forms;

namespace CallaLio.Views.Lobby
{
    /// <summary>
    /// The lobby tab: "Home" (HomeLobby, and the game lobby pushed on it when a game is chosen) and
    /// "Active" (the player's tables).
    /// </summary>
    public class MainLobby : TabbedPage
    {
        readonly NavigationPage home = new NavigationPage(new HomeLobby()) { Title = "Home" };

        public MainLobby()
        {
            Title = "Lobby";
            NavigationPage.SetHasNavigationBar(this, false);
            Children.Add(home);
            Children.Add(new ActiveTablePage { Title = "Active" });
            MessagingCenter.Subscribe<App>((App)Application.Current, "SETCASHGAMEPAGE", (sender) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        CurrentPage = home;
                        if (home.CurrentPage is NewGameLobby)
                            return;
                        await home.PopToRootAsync();
                        await home.PushAsync(new NewGameLobby());
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error MainLobby-SETCASHGAMEPAGE " + ex.Message);
                    }
                });
            });
        }
    }
}
