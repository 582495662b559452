/*
 * Defines a popup page built from compiled XAML; its close button handler removes the topmost
 * popup from the shared popup navigation stack.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Career
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CareerNotice : PopupPage
    {
        public CareerNotice()
        {
            InitializeComponent();
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // With an empty stack there is nothing to close, so the handler skips the pop.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returning false leaves the back press unhandled here, so default back handling proceeds.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
