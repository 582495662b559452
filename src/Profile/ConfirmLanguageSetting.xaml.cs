namespace CallaLio.Views.Profile {
    using Rg.Plugins.Popup.Animations;
    using Rg.Plugins.Popup.Enums;
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Services;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using CallaLio.ViewModels;
    using CallaLio.Models;
    using TouchEffect.EventArgs;
    using Plugin.Settings;
    using Plugin.Multilingual;
    using CallaLio.UtilityClasses;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmLanguageSetting : PopupPage {

        public ConfirmLanguageSetting() {
            // The page is its own binding context, so the XAML's bindings read properties of this
            // class.
            this.BindingContext = this;
            InitializeComponent();
        }

        async private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args) {
            try {
                // Disabling the Yes image first keeps a second tap from starting another logout
                // while the awaited call is still running.
                DisableButton(true);
                // A failure in logout, unsubscribing or closing the socket is only traced, so the
                // app still goes on to close.
                try {
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();
                } catch (Exception ex) {
                    ModCommon.TraceLog(string.Format("ERROR ConfirmLanguageSetting OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }
                // The close is queued on the main thread and runs only if a platform
                // ICloseApplication service is registered.
                Device.BeginInvokeOnMainThread(() => {
                    var service = DependencyService.Get<ICloseApplication>();

                    if (service != null) {
                        service.closeApplication();
                    }
                });
                // The button is enabled again as soon as the close is queued, not after it
                // finishes.
                DisableButton(false);

            } catch (Exception) { }


        }

        /// <summary>
        /// The popup is popped only when the stack is non-empty, so a tap after it is gone does
        /// nothing.
        /// </summary>
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args) {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);

        }

        private void OnBtnClosePopup(object sender, EventArgs args) {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);
        }

        public void DisableButton(bool IsDisable) {
            if (IsDisable) {
                ImgYes.IsEnabled = false;
            } else {
                ImgYes.IsEnabled = true;
            }
        }

        /// <summary>
        /// Returning false does not mark the back press as handled.
        /// </summary>
        protected override bool OnBackButtonPressed() {
            return false;
        }
    }
}
