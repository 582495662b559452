/*
 * The profile screen, shown as a modal. Its view model is created with the page and bound before
 * InitializeComponent, so the XAML bindings resolve against it from the start. Each time the page
 * appears, it asks the view model to fetch the profile again. The contact and feedback rows push
 * popups over it, and Back pops the top modal.
 */
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Profile
{
    /// <summary>
    /// The player's profile: details and balances from the server, and the rows to the contact
    /// popup and the player's feedback.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        ProfilePageViewModel vm = new ProfilePageViewModel();

        public ProfilePage()
        {
            BindingContext = vm;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, so the profile is reloaded each time the page comes
            // back into view.
            await vm.GetProfile();
        }

        async void OnContactClick(object sender, EventArgs args)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new ContactPopup());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePage-OnContactClick " + ex.Message);
            }
        }

        async void OnMyFeedbackClick(object sender, EventArgs args)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new FeedbackRecordList());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePage-OnMyFeedbackClick " + ex.Message);
            }
        }

        async void OnBackClicked(object sender, EventArgs args)
        {
            try
            {
                // This pops whichever page is the top modal, which is this page when MainLobby's
                // SETPROFILEPAGE handler pushed it.
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePage-OnBackClicked " + ex.Message);
            }
        }
    }
}
