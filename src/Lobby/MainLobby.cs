using CallaLio.UtilityClasses;
using CallaLio.Views.Home;
using System;
using Xamarin.Forms;

namespace CallaLio.Views.Lobby
{
    /// <summary>
    /// The lobby tab: the home page, and the game lobby pushed on it when a game is chosen.
    /// </summary>
    public class MainLobby : NavigationPage
    {
        public MainLobby() : base(new HomeLobby())
        {
            SetHasNavigationBar(this, false);
            MessagingCenter.Subscribe<App>((App)Application.Current, "SETCASHGAMEPAGE", (sender) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await Navigation.PopToRootAsync();
                        await PushAsync(new NewGameLobby());
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error MainLobby-SETCASHGAMEPAGE " + ex.Message);
                    }
                });
            });
            MessagingCenter.Subscribe<App>((App)Application.Current, "SETTURNIESPAGE", (sender) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await Navigation.PopToRootAsync();
                        await PushAsync(new NewTourneyLobby());
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error MainLobby-SETTURNIESPAGE " + ex.Message);
                    }
                });
            });
        }
    }
}
