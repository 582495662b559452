/*
 * Shows a popup that cannot be dismissed with the back button and tells the user they were signed
 * out, with message text chosen by the constructor's case string. Tapping Yes disables the button,
 * awaits the view model's logout, unsubscribes messages, then asks a platform service to close the
 * app on the main thread.
 */
using System;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace CallaLio.Views.CommanPages
{
    public partial class LogoutPopup : PopupPage
    {
        public LogoutPopup(string FromCase)
        {
            BindingContext = this;
            InitializeComponent();

            try
            {
              
                // Any other case value leaves the label text unchanged.
                switch (FromCase)
                {
                    case "LOGOUT":
                        lblLogoutBodyMsg.Text = "Logged in elsewhere";
                        break;
                    case "KICKED":
                        // If the view model is null, the exception is caught and logged, and the
                        // popup still opens.
                        lblLogoutBodyMsg.Text = App.objMainUserViewModel.UserEmail + ", You are kicked by our administrator.";
                        break;
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"ERROR LogoutPopup switch CMD={FromCase}  MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
            }
        }

        private async void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            DisableButton(true);
            try
            {
                await App.objMainUserViewModel.SendLogout();

                ModCommon.UnsubscribeMessage();

                Device.BeginInvokeOnMainThread(() =>
                {
                    var closeApplication = DependencyService.Get<ICloseApplication>();
                    // IsDirectLogin is cleared only when the platform supplies a close service;
                    // otherwise the app stays open.
                    if (closeApplication != null)
                    {
                        App.objMainUserViewModel.IsDirectLogin = false;
                        closeApplication.closeApplication();
                    }
                });
                // If SendLogout throws, this line is skipped and the catch block re-enables the button.
                DisableButton(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"ERROR LogoutPopup OnBtnYes MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
                DisableButton(false);
            }
        }

        /// <summary>
        /// Disabling ImgYes while logout runs keeps repeated taps from starting a second logout.
        /// </summary>
        public void DisableButton(bool IsDisable)
        {
            if (IsDisable)
                ImgYes.IsEnabled = false;
            else
                ImgYes.IsEnabled = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Dropping Content here means reshowing this same instance would display nothing.
            Content = null;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so back cannot dismiss the popup.
            return true;
        }
    }
}
