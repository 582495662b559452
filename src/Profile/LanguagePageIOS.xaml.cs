/*
 * Lets the user choose between English ("en") and Hindi ("hi"), then saves the choice, applies it
 * as the app culture and replaces the main page with a login page. OnAppearing loads the stored
 * language into the view model and highlights its tab. The English, Hindi and reset handlers
 * change only the highlight and vm.SelectedLang. OnConfirm and the touch handler both go through
 * OnSaveClick, which runs SaveLanguageSetting before swapping the root page. The view model's
 * SelectedLang is the state that every handler reads or writes.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using CallaLio.ViewModels.Profile;
using Plugin.Multilingual;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePageIOS : ContentPage
    {
        string callFrom;
        public LanguagePageIOS(string CallFrom)
        {
            callFrom = CallFrom;
            // The vm field initializer runs before this constructor body, so the binding context
            // is already a live view model when InitializeComponent builds the XAML bindings.
            BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        public bool IsPageOpen = false;
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                vm.SelectedLang = UtilityClasses.SettingsImplementationChanges.Lang;
                // If the stored language is neither "en" nor "hi", SetLangTab changes nothing, and
                // the tabs keep the opacities set in XAML.
                SetLangTab(vm.SelectedLang);
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error General Settings-OnAppearing " + ex.Message);
            }
        }
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public void OnEnglishBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("en");
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message);
            }
        }
        public void OnHindiBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("hi");
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message);
            }
        }
        /// <summary>
        /// Each language has two overlaid buttons, and the opacity decides which one shows. For
        /// "en", EnglishBtn is hidden and EnglishBtn1 is shown, and the Hindi pair is set the
        /// opposite way. Any other string leaves both the opacities and vm.SelectedLang unchanged.
        /// </summary>
        void SetLangTab(string StrBtnName)
        {
            try
            {
                if (StrBtnName == "en")
                {
                    EnglishBtn.Opacity = 0;
                    EnglishBtn1.Opacity = 1;
                    HindiBtn.Opacity = 1;
                    HindiBtn1.Opacity = 0;
                    vm.SelectedLang = "en";
                }
                else if (StrBtnName == "hi")
                {
                    EnglishBtn.Opacity = 1;
                    EnglishBtn1.Opacity = 0;
                    HindiBtn.Opacity = 0;
                    HindiBtn1.Opacity = 1;
                    vm.SelectedLang = "hi";
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Language Settings-SetLangTab " + ex.Message);
            }
        }
        public async void OnConfirm(object sender, EventArgs args)
        {
            try
            {
                await Task.Delay(100);
                OnSaveClick();
            }
            catch (Exception ex)
            {

            }
        }

        private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                OnSaveClick();
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Language Settings-Handle_TouchCompleted " + ex.Message);
            }
        }
        async public void OnSaveClick()
        {
            try
            {
                // The language and culture are saved before the new root pages below are
                // constructed, so those pages are created after the culture change.
                SaveLanguageSetting();
                Application.Current.MainPage = new Views.LOGIN.LoginPage(new Views.Lobby.MainTabPage());
            }
            catch (Exception ex)
            {

                UtilityClasses.ModCommon.TraceLog("Error Language Settings-OnSaveClick " + ex.Message);
            }
        }

        public void SaveLanguageSetting()
        {
            try
            {
                UtilityClasses.SettingsImplementationChanges.Lang = vm.SelectedLang;

                // ShowLangPopup is set to "NO" only when it is empty, so any value already stored
                // is kept.
                if (UtilityClasses.SettingsImplementationChanges.ShowLangPopup == "")
                {
                    UtilityClasses.SettingsImplementationChanges.ShowLangPopup = "NO";
                }
                // If SelectedLang is null, the CultureInfo constructor throws and the error is
                // logged. Lang has already been written at that point, but the culture is not
                // changed.
                CultureInfo ci = new CultureInfo(vm.SelectedLang);
                CrossMultilingual.Current.CurrentCultureInfo = ci;
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Language Settings-SaveLanguageSetting " + ex.Message);
            }
        }

        public void OnResetButton(object sender, EventArgs args)
        {
            try
            {
                // Reset only moves the selection back to English and shows a toast. Nothing is
                // stored until a save runs.
                SetLangTab("en");
                UtilityClasses.CustomToast.ShortMessage("Language settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Language Settings-OnResetButton " + ex.Message);
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
