/*
 * A confirmation popup: Yes removes it from the popup stack and then raises PopupClose, while No
 * and the close handler only remove it. Removal happens only while IsPageOpen is true, so whoever
 * pushes the popup must set that flag. Disappearing clears the flag and the content.
 */
using CallaLio.UtilityClasses;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosePaymentGatewayPopup :
    Rg.Plugins.Popup.Pages.PopupPage
    {
        public bool IsPageOpen = false;
        #region "Delegate"
        public event CocossharpGameTable.POPUPPAGES.PopupCloseDelegate PopupClose;
        #endregion
        public ClosePaymentGatewayPopup()
        {
            InitializeComponent();
        }
        private async void OnBtnYes(Xamarin.Forms.VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
                // ClosePopup catches its own errors, so this event still fires even if removal
                // failed.
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnYes " + ex.Message.ToString());
            }
        }
        private async void OnBtnNo(Xamarin.Forms.VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnNo " + ex.Message.ToString());
            }
        }
        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }
        public async Task ClosePopup()
        {
            try
            {
                if (IsPageOpen == true)
                {
                    // This check keeps a second tap, arriving after the page has already been
                    // popped, from asking to remove a page that is no longer on the stack.
                    if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(this))
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup-ClosePopup " + ex.Message.ToString());
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back button to its default handling instead of consuming
            // the press.
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Dropping the view tree means this instance would show no content if pushed again.
            Content = null;
        }
    }
}
