/*
 * Shows a popup asking the player whether to sit out at a call-time table. Confirming closes it
 * and then sends "CallTimeSitOut" through MessagingCenter with the App as sender. Cancelling first
 * clears the shared sit-out flag in SettingsImplementationChanges. Each button handler closes
 * through ClosePopup.
 */
using CallaLio.CustomControls;
using CallaLio.LanguageHelpers;
using CallaLio.UtilityClasses;
using CallaLio.Views.ActionButton;
using Rg.Plugins.Popup.Services;
using RoundedBoxView.Forms.Plugin.Abstractions;
using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SittingOutPopup : Rg.Plugins.Popup.Pages.PopupPage
    {

        public SittingOutPopup()
        {
            InitializeComponent();
        }

        private void SittingOut_Clicked(VisualElement sender, TouchCompletedEventArgs args)
        {
            // The pop is started before the message is sent, so subscribers may run while the
            // popup is still being dismissed.
            ClosePopup();
            MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "CallTimeSitOut");
        }

        void Handle_CancelBtn(VisualElement sender, TouchCompletedEventArgs args)
        {
            // Only cancelling resets this flag; confirming leaves it as it was.
            SettingsImplementationChanges.IsPlayerSitOnCallTimeTable = false;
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
                // This check skips the pop when no popup is open. Otherwise it removes whichever
                // popup is on top.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // The pop is not awaited, so the catch only sees errors raised before PopAsync
                    // returns its task.
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error CallTimeTipsPage ClosePopup " + e.Message.ToString() + e.StackTrace);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

    }
}
