/*
 * Shows a confirmation popup with the withdrawal figures from a WithdrawConditionsData object and
 * reports the user's choice through the PopupConfirm or PopupClose event. The constructor stores
 * the data, and OnAppearing fills the labels from it. The Yes, No and close handlers each await
 * ClosePopup, which removes the page from the Rg.Plugins popup stack, and then raise their event.
 * Yes goes ahead only when the eligible withdraw amount is above zero; otherwise it shows a toast
 * and leaves the popup open.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using CallaLio.Models;
using TouchEffect;
using TouchEffect.EventArgs;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using System.Linq;
using CallaLio.UtilityClasses;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WithdrawConfirmPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Callers can read this flag; OnDisappearing resets it to false.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Raised only from Yes, and only after the popup has been removed.
        /// </summary>
        public event PopupCloseDelegate PopupConfirm;
        public event PopupCloseDelegate PopupClose;
        private WithdrawConditionsData ObjWithdrawData;
        public WithdrawConfirmPopup(WithdrawConditionsData ObjWithdraw)
        {
            InitializeComponent();
            ObjWithdrawData = ObjWithdraw;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The labels are refilled on every appearance, so they show ObjWithdrawData as it is
            // at that moment.
            ShowWithdrawDataList();
        }

        public void ShowWithdrawDataList()
        {
            try
            {
                lblWithdrawAmount.Text = "Withdraw Amount : " + ObjWithdrawData.WithdrawAmount;
                lblActualWithdrawAmount.Text = "Eligible Withdraw Amount: " + ObjWithdrawData.ActualWithdraw;                
                lblWagerCharge.Text = "Wager Charge : " + ObjWithdrawData.WagerCharge;
                lblAccumWager.Text = "Accumulated Wager : " + ObjWithdrawData.AccumWagere;
                lblExpectedVIP.Text = "Expected VIP Point : " + ObjWithdrawData.ExpectedVIPPoint;
                lblAccumVIP.Text = "Accumulated VIP : " + ObjWithdrawData.AccumVIP;
                lblTDS.Text = "TDS Amount : " + ObjWithdrawData.TDSAmount;
                // With TotalWithdrawal 500 and TotalDeposit 200, Winning is 300 and the formula
                // label reads "300 = 500 - 200 ". A value that cannot be converted throws here.
                // The catch only logs it, so the labels above stay set and the formula label is
                // left unchanged.
                var Winning = Convert.ToDouble(ObjWithdrawData.TotalWithdrawal) - Convert.ToDouble(ObjWithdrawData.TotalDeposit);
                lblFormulaValues.Text = string.Format("{0} = {1} - {2} ", Winning, ObjWithdrawData.TotalWithdrawal, ObjWithdrawData.TotalDeposit);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowWithdrawDataList : " + ex.Message);
            }
        }

        private async void OnBtnYes(Xamarin.Forms.VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // An ActualWithdraw of 0 shows the toast and keeps the popup on screen.
                if (Convert.ToDouble(ObjWithdrawData.ActualWithdraw) > 0)
                {
                    // The close is awaited first, so PopupConfirm handlers run after the popup is
                    // off the stack.
                    await ClosePopup();
                    PopupConfirm?.Invoke();
                }
                else
                {
                    CustomToast.ShortMessage("Eligible withdraw amount must be greater than zero!!");
                }
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnYes " + ex.Message.ToString());
            }
        }

        private async void OnBtnNo(Xamarin.Forms.VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnNo " + ex.Message.ToString());
            }
        }

        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {                
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        public async Task ClosePopup()
        {
            try
            {
                // Without this check, a second close, for example from quick repeated taps, would
                // try to remove a page that is no longer on the stack.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup-ClosePopup " + ex.Message.ToString());
            }
        }

        // For click the back button in the mobile page
        protected override bool OnBackButtonPressed()
        {
            // Raises PopupClose without calling ClosePopup. Returning false lets the default back
            // handling proceed.
            PopupClose?.Invoke();
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Detaching the content means this instance shows an empty page if it is displayed
            // again.
            Content = null;
        }
    }
}
