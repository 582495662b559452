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
    /// The lobby tab: the home page, and the game lobby pushed on it when a game is chosen.
    /// </summary>
    public class MainLobby : NavigationPage
    {
        public MainLobby() : base(new HomeLobby())
        {
            SetHasNavigationBar(this, false);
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
                        await Navigation.PopToRootAsync();
                        await PushAsync(new NewGameLobby());
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error MainLobby-SETCASHGAMEPAGE " + ex.Message);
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
