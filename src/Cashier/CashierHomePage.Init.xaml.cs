/*
 * Prepares the cashier page and handles its quick deposit chip buttons, saved-bank selection,
 * play-chip reload and popup close. CashierInit must run first: it takes the CashierViewModel from
 * BindingContext into vm, links it to the MainTabPage on top of the navigation stack and to this
 * page, fetches the deposit service, calls SetTabs and SetQuickChips, and starts the history tab
 * without waiting. Later handlers write through vm, so they depend on that setup. Every method
 * catches its own exceptions and passes them to ModCommon.TraceLog instead of rethrowing.
 */
using CallaLio.Interfaces.Messanger;
using CallaLio.Models;
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels;
using CallaLio.ViewModels.Cashier;
using CallaLio.Views.CommanPages;
using CallaLio.Views.Lobby;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        #region PRIVATE MEMBERS 
        /// <summary>
        /// Set to true only at the end of CashierInit, after every earlier step succeeded; an
        /// exception before that point leaves it false.
        /// </summary>
        private bool _HasCashierInitCalled;
        private readonly MessagingCenter _messagingCenter;
        private IDepositMoneyServices _DepositMoneyServices;
        private BankMenuViewModel _BankMenuViewModel;
        private BankMenuList _BannkmenulistItem;
        private List<BankDetails> _BankDetailsList;
        private Tuple<LoginModel, Boolean> _IsMoneyDeposited;
        /// <summary>
        /// Filled by CashierInit; LoadWithdrawBankMenuSlide dereferences it, so calling that before
        /// CashierInit raises a NullReferenceException that is only logged.
        /// </summary>
        private CashierViewModel vm; 
        #endregion PRIVATE MEMBERS        
        /// <summary>
        /// Initialize the BindingContext and get the services
        /// </summary>
        public void CashierInit()
        {
            // Takes the view model that the constructor made and hooked.
            try
            {
                // The as cast yields null when BindingContext is not a CashierViewModel; the next
                // line then throws, the catch logs it and the rest of the setup is skipped.
                vm = BindingContext as CashierViewModel;
                // LastOrDefault takes the page on top of the navigation stack; if that page is not
                // a MainTabPage, or the stack is empty, LobbyPageRef becomes null without an
                // error.
                vm.LobbyPageRef = Navigation.NavigationStack.LastOrDefault() as MainTabPage;
                vm.CashierPageRef = this;
                _DepositMoneyServices = DependencyService.Get<IDepositMoneyServices>();
                SetTabs(BindDashboardFromTab);
                SetQuickChips();
                // Runs without being awaited, so the flag below is set before history loading
                // finishes, and its failures reach the lambda handler rather than the catch block
                // here.
                ShowTabs(History).FireAndForgetSafeAsync(
                                       ex => ModCommon.TraceLog("Error Cashier-CashierInit" + ex.Message));
                _HasCashierInitCalled = true;
            }
            catch (Exception ex) { ModCommon.TraceLog("Error Cashier-CashierInit" + ex.Message); }
        }
        #region PROPERTIES 
        #endregion PROPERTIES 
        #region PRIVATE DEFINITIONS 
        private class ShowBankDetails
        {
            public string BankName { get; set; }
            public string AccountName { get; set; }
            public string AccountNumber { get; set; }
            public string BranchName { get; set; }
            public string IFSCCode { get; set; }
            public string Address { get; set; }
            public string City { get; set; }
            public string AccountType { get; set; }
            public string AgentCashier { get; set; }
            public string BonusIip { get; set; }
        }
        #endregion PRIVATE DEFINITIONS 
        #region DEPOSIT MONEY TAB FUNCTION 
        #region TABS CHANGE FUNCTION         
        /// <summary>
        /// Set the QuickChips for Deposit
        /// </summary>
        private void SetQuickChips()
        {
            try
            {
                // All five buttons are re-enabled first so that a previous call's disabled state
                // does not carry over, including when the method returns early or the amount fails
                // to parse.
                BtnQikDeposit5000.IsEnabled = true;
                BtnQikDeposit10000.IsEnabled = true;
                BtnQikDeposit25000.IsEnabled = true;
                BtnQikDeposit50000.IsEnabled = true;
                BtnQikDeposit100000.IsEnabled = true;
                if (lblAmount.Text == "0" || string.IsNullOrEmpty(lblAmount.Text))
                    return;
                // Strips the rupee sign and parses the amount, and at most one of the bands below
                // matches. For ₹30000 the value is 30000, which falls in 25001 to 50000, so only
                // the 50000 button is disabled. Amounts of 1000 or less, or above 100000, disable
                // nothing. Text that is not a whole number makes Convert.ToInt32 throw, which is
                // logged with every button left enabled.
                if (Convert.ToInt32(lblAmount.Text.Replace("₹", "")) < 100001 &&
                    Convert.ToInt32(lblAmount.Text.Replace("₹", "")) > 50000)
                    BtnQikDeposit100000.IsEnabled = false;
                if (Convert.ToInt32(lblAmount.Text.Replace("₹", "")) < 50001 &&
                    Convert.ToInt32(lblAmount.Text.Replace("₹", "")) > 25000)
                    BtnQikDeposit50000.IsEnabled = false;
                if (Convert.ToInt32(lblAmount.Text.Replace("₹", "")) < 25001 &&
                    Convert.ToInt32(lblAmount.Text.Replace("₹", "")) > 10000)
                    BtnQikDeposit25000.IsEnabled = false;
                if (Convert.ToInt32(lblAmount.Text.Replace("₹", "")) < 10001 &&
                    Convert.ToInt32(lblAmount.Text.Replace("₹", "")) > 5000)
                    BtnQikDeposit10000.IsEnabled = false;
                if (Convert.ToInt32(lblAmount.Text.Replace("₹", "")) < 5001 &&
                    Convert.ToInt32(lblAmount.Text.Replace("₹", "")) > 1000)
                    BtnQikDeposit5000.IsEnabled = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-SetQuickChips " + ex.Message);
            }

        }
        #endregion TABS CHANGE FUNCTION 
        #endregion  DEPOSIT MONEY TAB FUNCTION 
        #region WITHDRAW TAB FUNCTION 
        #region TABS CHANGE FUNCTION 
        /// <summary>
        /// Loads the withdraw bank menu slide.
        /// </summary>
        /// <param name="objBankDetails">The bank details.</param>
        private async void LoadWithdrawBankMenuSlide(List<string> objBankDetails)
        {
            try
            {
                // Expects the list in the order bank name, IFSC code, account number, account
                // name. With exactly two items the account fields are cleared. With fewer than
                // two, or exactly three, the out-of-range read throws and is logged after the
                // earlier fields have already been written.
                vm.SavedBankName = objBankDetails[0];
                vm.WithdrawIFSCCode = objBankDetails[1];
                if (objBankDetails.Count > 2)
                {
                    vm.BankAccountNumber = objBankDetails[2];
                    vm.BankAccountName = objBankDetails[3];
                }
                else
                {
                    vm.BankAccountNumber = string.Empty;
                    vm.BankAccountName = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-LoadWithdrawBankMenuSlide " + ex.Message);
            }
        }
        #endregion  TABS CHANGE FUNCTION 
        #endregion WITHDRAW TAB FUNCTION 
        #region BUTTON CLICK FUNCTION 
        /// <summary>
        /// On Tap Chips Reload
        /// </summary>
        private async void OnChipsReload()
        {
            try
            {
                try
                {
                    // The sends and the toast are marshalled to the main thread, so exceptions
                    // raised inside the lambda are caught by its own try block.
                    Device.BeginInvokeOnMainThread(() =>
                   {
                     try
                     {
                       // Builds a tab-separated command ending in a newline: the literal
                       // REFILLPLAYMONEY, the user's email and the skin ID. string.Format receives
                       // no arguments here.
                       App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format(
                            "REFILLPLAYMONEY\t" + App.objMainUserViewModel.UserEmail + "\t" +
                            App.objMainUserViewModel.SkinID.ToString() + "\n"));
                       // Sent after the refill command within the same callback, so the two
                       // commands are executed in this order. The toast below appears only if
                       // neither Execute call throws.
                       App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format(
                           "CREDITINFO\n"));
                       CustomToast.ShortMessage("Chips reload successfully");
                     }
                     catch (Exception ex)
                     {
                         ModCommon.TraceLog("Error Cashier-OnChipsReload " + ex.Message);
                     }
                   });
                }
                catch (Exception ex)
                {
                    // The outer catches cover only the call that schedules the lambda, since the
                    // lambda itself runs later on the main thread.
                    ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnTapSelectBank " + ex.Message);
            }
        }
        /// <summary>
        /// On Select Bank Click
        /// </summary>
        /// <param name="objCommandParameter">The bank details.</param>
        private async void OnSelectBank(object objCommandParameter)
        {
            try
            {
                // A direct cast, so a parameter of any other type throws InvalidCastException,
                // which is logged. A null parameter passes the cast and fails inside
                // LoadWithdrawBankMenuSlide instead.
                List<string> objBankdetails = (List<string>)objCommandParameter;
                // LoadWithdrawBankMenuSlide runs on the calling UI thread, so its view-model
                // property setters update bindings there, and its exceptions are only logged inside it.
                LoadWithdrawBankMenuSlide(objBankdetails);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnTapSelectBank " + ex.Message);
            }
        }
        #endregion BUTTON CLICK FUNCTION 
        #region KYCDOCUMENT TAB 

        #endregion KYCDOCUMENT TAB 
        #region PROFILE TAB 

        #endregion PROFILE TAB
        /// <summary>
        /// Receiver for BindEmailFromTab.
        /// </summary>
        private async Task OnPopupCloseCommand()
        {
            try
            {
                // Switches tabs only when the user's email is verified; otherwise the page is left
                // as it is. Nothing is awaited, so the returned task is already complete when the
                // method returns.
                if (App.objMainUserViewModel.IsEmailVerified) SetTabs(BindEmailFromTab);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error Cashier-PopupCloseCommand " + ex.Message); }
        }
    }
}
