/*
 * Handles the withdraw confirmation popup: closing resets the view model's withdraw form to
 * defaults, and confirming sends the withdraw request behind the loader flag. Exceptions are
 * logged with the method name, not rethrown.
 */
using CallaLio.UtilityClasses;
using CallaLio.LanguageHelpers;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
            private async void WithdrawConfirmation_PopupClose()
        {
            try
            {
                // Clears entered details and restores the bank picker and masked account labels,
                // so a later withdraw starts from a blank form.
                vm.WithdrawAmount = "";
                vm.Password = "";
                vm.WithdrawSelBankName = "Select Bank";
                vm.SavedAccountNumber = "***************";
                vm.WithdrawAccountNo = "";
                vm.WithdrawIFSCCode = "";
                vm.WithdrawMsg = "";
                vm.IsShowWithdrawMsg = false;
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupClose " + ex.Message.ToString());
            }
        }
        private async void WithdrawConfirmation_PopupConfirm()
        {
            try
            {
                // Loader shows while the request is awaited.
                vm.IsShowLoadrPage = true;
                await vm.WithdrawRequest();
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupConfirm " + ex.Message.ToString());
            }
        }
    }
}
