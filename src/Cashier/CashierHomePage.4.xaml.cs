using CallaLio.UtilityClasses;
using CallaLio.LanguageHelpers;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
            /// <summary>
            /// Resets the withdrawal form to its initial state so the next popup opens empty. The
            /// bank and account fields get placeholder text instead of being blanked, and the
            /// loader is hidden.
            /// </summary>
            private async Task WithdrawConfirmation_PopupClose(object sender, System.EventArgs e)
        {
            try
            {
                vm.WithdrawAmount = "";
                vm.Password = "";
                vm.SavedBankName = "Select Bank";
                vm.SavedAccountNumber = "***************";
                vm.WithdrawAcctNo = "";
                vm.WithdrawIFSCCode = "";
                vm.WithdrawMsg = "";
                vm.IsShowWithdrawMsg = false;
                // Cleared last so the loader stays up while the form fields reset.
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupClose " + ex.Message.ToString());
            }
        }
        private async Task WithdrawConfirmation_PopupConfirm(object sender, System.EventArgs e)
        {
            try
            {
                // Set and cleared back to back, so the loader ends hidden when this handler
                // returns.
                vm.IsShowLoadrPage = true;
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupConfirm " + ex.Message.ToString());
            }
        }
    }
}
