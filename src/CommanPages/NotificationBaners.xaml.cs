/*
 * Shows app notifications in a popup whose web view loads the server's AppNotification.asp page.
 * The constructor binds a new CommonPagesViewModel, builds the XAML and then starts the load
 * without awaiting it. Closing pops the top popup, and disappearing raises PopupClose for whoever
 * listens.
 */
using CallaLio.LanguageHelpers;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.CommanPages;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using TouchEffect.EventArgs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationBaners : PopupPage
    {
        #region Class Variables...
        #region View Model Referance...
        CommonPagesViewModel vm = new CommonPagesViewModel();
        #endregion
        #endregion
        #region public methods...
        public NotificationBaners()
        {
            BindingContext = vm;
            this.InitializeComponent();
            GetNotificationList();
        }
        /// <summary>
        /// Being async void, it runs past the constructor's return, and any failure is silently
        /// swallowed.
        /// </summary>
        public async void GetNotificationList()
        {
            try
            {
                UrlWebViewSource liveSource = new UrlWebViewSource();
                liveSource.Url = ModCommon.BaseURL + "/app/AppNotification.asp";
                // A dark blank HTML page fills the view for one second before the live URL
                // replaces it.
                this.WV_AppNotifications.Source = new HtmlWebViewSource { Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>" };
                await Task.Delay(TimeSpan.FromSeconds(1));
                this.WV_AppNotifications.Source = liveSource;
            }
            catch (Exception)
            {

            }
        }
        #endregion
        #region Events & Events Methods...
        public event PopupCloseDelegate PopupClose;
        private void OnOK(VisualElement sender, TouchCompletedEventArgs args)
        {

        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // PopAsync runs only when a popup is on the stack; it is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {

            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false does not consume the back press, leaving it to the popup framework.
            return false;
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();

                // Raised after the base handler; with no subscribers nothing happens, and
                // subscriber exceptions are logged.
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NotificationBaners OnDisappearing "+ex.Message.ToString());
            }
        }
        #endregion
    }
}
