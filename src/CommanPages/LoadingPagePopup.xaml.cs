/*
 * Shows a loading popup that blocks the back button and closes on tap only while a game table is
 * open; its open flag resets when it disappears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Rg.Plugins.Popup.Pages;
using CallaLio.UtilityClasses;

namespace CallaLio.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPagePopup : PopupPage
    {
        public bool IsPageOpen;
        public LoadingPagePopup()
        {
            InitializeComponent();
        }

        public void OnGridTap(object sender, EventArgs args)
        {
            try
            {
                // Both checks must pass, and an empty popup stack means there is nothing to pop.
                if (ModCommon.IsGameTableOpen && Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("{0} - {1} {2} {3}",nameof(LoadingPagePopup),nameof(OnGridTap), ex.Message, ex.StackTrace));
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so it cannot close the popup.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
