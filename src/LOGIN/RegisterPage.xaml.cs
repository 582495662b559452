/*
 * Runs the registration screen. The constructor resets a LoginViewModel's verification and privacy
 * flags, binds it, and listens for two of its events: registration success closes the modal, and
 * loader requests animate the register button. While the page is visible, it takes OTP codes from
 * MessagingCenter into the view model. Paired controls switch privacy acceptance and password
 * visibility by swapping opacity. Login and forgot-password taps open a modal only if one of that
 * type is not already on top. Most handlers catch exceptions and log them through
 * ModCommon.TraceLog.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.UtilityClasses;
using CallaLio.NativeControls;
using CallaLio.ViewModels;
using CallaLio.Views.CommanPages;
using CallaLio.Views.Lobby;

namespace CallaLio.Views.LOGIN
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : ContentPage
    {
        /// <summary>
        /// One view model instance is shared by every handler below and is also the binding
        /// context, so changes made here show up in the XAML bindings.
        /// </summary>
        LoginViewModel vm = new LoginViewModel();
        public RegisterPage()
        {
            try
            {
                // These flags are set before BindingContext is assigned, so the first binding pass
                // already reads the reset state.
                vm.isEnableMobileNo = true;
                vm.IsMobileVerify = false;
                vm.IsEmailVerify = false;
                vm.IsAcceptPrivacyPolicy = false;
                this.BindingContext = vm;
                InitializeComponent();
                // The view model raises RegisterSuccess after a successful registration, and the
                // page then closes itself through OnRegisterSuccess.
                vm.RegisterSuccess += (() => { OnRegisterSuccess(); });
                vm.ShowHideRegistrationLoader += ((LoaderName, IsShow) => { ShowPageLoders(LoaderName, IsShow); });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-RegisterPage " + ex.Message);
            }
        }

        /// <summary>
        /// Leaving the referral field hands verification of the entered ID to the view model.
        /// </summary>
        private void ReferID_Unfocused(object sender, FocusEventArgs e)
        {
            vm.OnVerifyReferId();
        }

        void ShowToastMessage(String msg)
        {
            // The toast is posted to the UI thread, so this method can be called from background
            // work.
            Device.BeginInvokeOnMainThread(new Action(() =>
            {
                CustomToast.ShortMessage(msg);
            }));
        }

        #region Normal functions
        //Close current page
        private void OnBtnClose(object sender, EventArgs args)
        {
            try
            {
                Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RegisterPage-OnBtnClose " + ex.Message);
            }
        }
        #endregion

        #region overrider functions
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The subscription is keyed to this page and removed in OnDisappearing, so each
                // appearance registers one handler. The payload string becomes the mobile OTP. The
                // loader call has no effect, because ShowPageLoders only acts on "REGISTERCLICK".
                MessagingCenter.Subscribe<string>(this, "OtpReceived", (recdCode) =>
                {
                    vm.UserMobileOPT = recdCode;
                    ShowPageLoders("VERIFYMOBILELOTP", false);
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-OnAppearing " + ex.Message);
            }
        }
        #endregion


        #region functions Page Events
        public void OnAcceptBtnClick(object sender, EventArgs args)
        {
            try
            {
                // AcceptBtn and AcceptBtn1 are two stacked images. An opacity of 0 on AcceptBtn1
                // means the policy is not yet accepted, so a tap flips both images and the
                // view-model flag together.
                if (AcceptBtn1.Opacity == 0)
                {
                    AcceptBtn1.Opacity = 1;
                    AcceptBtn.Opacity = 0;
                    vm.IsAcceptPrivacyPolicy = true;
                }
                else
                {
                    AcceptBtn.Opacity = 1;
                    AcceptBtn1.Opacity = 0;
                    vm.IsAcceptPrivacyPolicy = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RegisterPage-OnAcceptBtnClick " + ex.Message);
            }
        }
        public void OnAcceptLableClick(object sender, EventArgs args)
        {
            try
            {
                // The terms page opens as an Rg.Plugins popup, not on this page's modal stack, so
                // closing it brings the user back here.
                ProfileWebView PrivacyWebViewPg = new ProfileWebView("TermsOfServices");
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(PrivacyWebViewPg);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-OnAcceptLableClick " + ex.Message);
            }
        }
        public void OnRegisterSuccess()
        {
            try
            {
                // The email and password in the app-wide user view model are cleared before the
                // registration modal closes.
                App.objMainUserViewModel.UserEmail = "";
                App.objMainUserViewModel.Password = "";
                // Passing false closes the page without an animation.
                Navigation.PopModalAsync(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-OnRegisterSuccess " + ex.Message);
            }
        }
        public void OnQuickActionClick(object sender, EventArgs args)
        {
            vm.OnRegisterUser();
        }

        /// <summary>
        /// Because this is async void, callers neither wait for it nor see its exceptions. Only
        /// "REGISTERCLICK" with IsShow true does anything: the button scales to 0.95 over 100 ms
        /// and back to 1 over another 100 ms, a 200 ms press effect. Every other name, and IsShow
        /// false, is ignored.
        /// </summary>
        public async void ShowPageLoders(String LoderName, Boolean IsShow)
        {
            try
            {
                if (LoderName == "REGISTERCLICK")
                {
                    if (IsShow)
                    {
                        await Btn_RegisterUser.ScaleTo(0.95, 100);
                        await Btn_RegisterUser.ScaleTo(1, 100);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-ShowPageLoders " + ex.Message);
            }
        }

        private void OnTapPass(object sender, EventArgs args)
        {
            try
            {
                // A visible EyeOn means the text is currently masked. Each tap swaps both icons
                // and sets IsPassword to match.
                if (EyeOn.Opacity == 0)
                {
                    EyeOn.Opacity = 1;
                    EyeOff.Opacity = 0;
                    this.txt_Password.IsPassword = true;
                }
                else
                {
                    EyeOn.Opacity = 0;
                    EyeOff.Opacity = 1;
                    this.txt_Password.IsPassword = false;
                }
                // The length comes from the bound vm.RegPassword. When it is null, the cursor
                // position is left unchanged.
                if (vm.RegPassword != null)
                {
                    txt_Password.CursorPosition = vm.RegPassword.Length + 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-OnTapPass " + ex.Message);
            }
        }

        private void Login_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // The LoginPage is pushed only when the modal stack is empty or its top
                        // page is not already a LoginPage, so repeated taps cannot stack
                        // duplicates. The new LoginPage is given a fresh MainTabPage.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(LoginPage))
                        {
                            Navigation.PushModalAsync(new LoginPage(new MainTabPage()));
                        }
                    }
                    catch (Exception ex111)
                    {
                        ModCommon.TraceLog("Error Register-ForgetPassword_Tapped[INNER] " + ex111.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-ForgetPassword_Tapped " + ex.Message);
            }
        }

        private void ForgetPassword_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {

                        // The same top-of-stack type check keeps repeated taps from stacking
                        // several NewForgotPassword pages.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(NewForgotPassword))
                        {
                            Navigation.PushModalAsync(new NewForgotPassword());

                        }
                    }
                    catch (Exception ex111)
                    {
                        ModCommon.TraceLog("Error Login-ForgetPassword_Tapped[INNER] " + ex111.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Login-ForgetPassword_Tapped " + ex.Message);
            }
        }
        #endregion

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removing the subscription stops OTP messages from updating the view model while this
            // page is hidden or closed.
            MessagingCenter.Unsubscribe<string>(this, "OtpReceived");
        }
    }
}
