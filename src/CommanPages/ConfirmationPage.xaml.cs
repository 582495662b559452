/*
 * A popup confirmation dialog: the Yes touch raises PopupClose for its subscribers and then
 * removes the popup, while the No handler and OnBtnClosePopup only remove it. Every removal goes
 * through ClosePopup, and disappearing clears IsPageOpen and the page content.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : PopupPage
    {
        public bool IsPageOpen;
        public ConfirmationPage()
        {
            InitializeComponent();
        }

        public event CallaLio.Views.CocossharpGameTable.POPUPPAGES.PopupCloseDelegate PopupClose;

        private void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Subscribers run before removal; if one throws, ClosePopup is skipped and the
                // error is only logged.
                PopupClose?.Invoke();
                ClosePopup();
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error ConfirmationPage OnBtnYes " + ex.Message.ToString());
            }
        }

        private void OnBtnNo(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            try
            {
                // The stack check skips removal when this page is no longer on the popup stack.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error ConfirmationPage ClosePopup " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this override.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Dropping Content releases the view tree, so a reused instance shows nothing unless
            // Content is set again.
            Content = null;
        }
    }
}
