/*
 * Builds the lobby as two tabs and hooks it to MessagingCenter messages sent with App as sender.
 * SETPROFILEPAGE opens the profile as a modal. SETCASHGAMEPAGE and SETTURNIESPAGE switch to the
 * Home tab and replace whatever sits above HomeLobby with the cash-game or tourney lobby.
 * OPENVISUALIZERFILTER opens the hand picker popup. Each handler posts its work to the main
 * thread, where navigation must run, and logs failures instead of rethrowing them.
 */
using CallaLio.UtilityClasses;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using CallaLio.Views.Home;
using CallaLio.Views.Profile;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;

namespace CallaLio.Views.Lobby
{
    /// <summary>
    /// The lobby tab: "Home" (HomeLobby, and the game lobby pushed on it when a game is chosen) and
    /// "Active" (the player's tables).
    /// </summary>
    public class MainLobby : TabbedPage
    {
        /// <summary>
        /// This is a field so the message handlers can select this tab and navigate inside its own
        /// stack.
        /// </summary>
        readonly NavigationPage home = new NavigationPage(new HomeLobby()) { Title = "Home" };

        public MainLobby()
        {
            Title = "Lobby";
            NavigationPage.SetHasNavigationBar(this, false);
            Children.Add(home);
            // ActiveTablePage sits directly in its tab, without a navigation stack of its own.
            Children.Add(new ActiveTablePage { Title = "Active" });
            MessagingCenter.Subscribe<App>((App)Application.Current, "SETPROFILEPAGE", (sender) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // No second profile page when one is already the top modal.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(ProfilePage))
                        {
                            App.objMainUserViewModel.isBackBtnVisible = true;
                            Navigation.PushModalAsync(new ProfilePage());
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error MainLobby-SETPROFILEPAGE " + ex.Message);
                    }
                });
            });
            MessagingCenter.Subscribe<App>((App)Application.Current, "SETCASHGAMEPAGE", (sender) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Home is selected first, so the lobby shows even when the message arrives
                        // while the Active tab is selected.
                        CurrentPage = home;
                        // When the cash-game lobby is already on top, nothing is popped or pushed
                        // and that page is kept. The tourney handler below has no such check and
                        // always builds a new NewTourneyLobby.
                        if (home.CurrentPage is NewGameLobby)
                            return;
                        // Popping to the root first leaves HomeLobby with just the new lobby on
                        // it, whatever was stacked there before.
                        await home.PopToRootAsync();
                        await home.PushAsync(new NewGameLobby());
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
                        CurrentPage = home;
                        await home.PopToRootAsync();
                        await home.PushAsync(new NewTourneyLobby());
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error MainLobby-SETTURNIESPAGE " + ex.Message);
                    }
                });
            });
            // The side menu's Replayer row: the hand picker, unless it is on top already.
            MessagingCenter.Subscribe<App, string[]>((App)Application.Current, "OPENVISUALIZERFILTER", (sender, args) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // On an empty popup stack LastOrDefault gives null, the is-test is false,
                        // and the picker is pushed. The string[] sent with the message is not read
                        // here.
                        if (!(PopupNavigation.Instance.PopupStack.LastOrDefault() is SelectHandForVisualizer))
                            await PopupNavigation.Instance.PushAsync(new SelectHandForVisualizer());
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error MainLobby-OPENVISUALIZERFILTER " + ex.Message);
                    }
                });
            });
        }
    }
}
