/*
 * Extends the cashier page with a constructor that opens on a named tab, tab-header tap handling,
 * and wrappers around the page's view model vm. The wrappers load the balance, the transaction
 * history and the payment-gateway notes, and bind the bank lists. Each wrapper writes its failure
 * to the trace log instead of letting it escape an async void or fire-and-forget call.
 * UpdateWallet copies the app-wide chip count into the view model and then refreshes the quick
 * chips.
 */
using CallaLio.UtilityClasses;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CallaLio.Views.Cashier
{
    /// <summary>The cashier's members that its pieces call and the first commit lacks.</summary>
    public partial class CashierHomePage
    {
        CancelWithdrawRequest ObjCancelWithdrawRequest;
        WithdrawConfirmPopup ObjWithdrawConfirmPopup;
        /// <summary>
        /// Defaults to "DASHBOARD"; the string constructor replaces it with the upper-cased tab.
        /// </summary>
        string BindDashboardFromTab = "DASHBOARD";
        string BindEmailFromTab = "DASHBOARD";
        string History = "HISTORY";
        /// <summary>
        /// 1024 × 1024 = 1,048,576 bytes.
        /// </summary>
        int maxSizeInBytes = 1024 * 1024;

        /// <summary>Opens the cashier on a tab: DASHBOARD, DEPOSIT, WITHDRAW, REDEEM, KYCDOCUMENT, ADDBANK or MESSAGES.</summary>
        public CashierHomePage(string tab) : this()
        {
            // Upper-casing lets "deposit" match "DEPOSIT". A null tab throws here, before
            // CashierInit runs.
            BindDashboardFromTab = tab.ToUpper();
            ((ViewModels.Cashier.CashierViewModel)BindingContext).AvailableCredit = App.objMainUserViewModel.PlayerChip;
            // Runs after the parameterless constructor, reached through this(), and after
            // AvailableCredit has been seeded from the player's chips.
            CashierInit();
        }

        void OnTabHeaderClick(object sender, EventArgs args)
        {
            // Taps that do not carry TappedEventArgs give a null parameter, which Convert.ToString
            // turns into an empty string.
            SetTabs(Convert.ToString((args as TappedEventArgs)?.Parameter));
        }

        async void BindDashBoardData()
        {
            try
            {
                await vm.GetPlayerBalance();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BindDashBoardData " + ex.Message);
            }
        }

        void GetHistory()
        {
            ShowTabs(History).FireAndForgetSafeAsync(ex => ModCommon.TraceLog("Error Cashier-GetHistory " + ex.Message));
        }

        /// <summary>Loads a list of the dashboard; History: the cashier's transactions.</summary>
        async Task ShowTabs(string tab)
        {
            if (tab == History)
            {
                // The history row template is created on the first history load and reused
                // afterwards.
                if (HistoryListView.ItemTemplate == null)
                    HistoryListView.ItemTemplate = new DataTemplate(CreateHistoryItemCell);
                await vm.GetTransactionHistory();
            }
        }

        void UpdateWallet()
        {
            try
            {
                vm.AvailableCredit = App.objMainUserViewModel.PlayerChip;
                SetQuickChips();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-UpdateWallet " + ex.Message);
            }
        }

        void GetBanksList()
        {
            try
            {
                // Withdrawals pick from the saved banks and adding a bank picks from all banks;
                // each dropdown gets its list both as its item source and as its binding context.
                DroupDownWithdrawBanks.ItemDataSource = vm.SavedBanksList;
                DroupDownWithdrawBanks.BindingContext = vm.SavedBanksList;
                DroupDownBanks.ItemDataSource = vm.AllBanksList;
                DroupDownBanks.BindingContext = vm.AllBanksList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-GetBanksList " + ex.Message);
            }
        }

        async void GetPaymentgatewayNotes()
        {
            try
            {
                await vm.GetPaymentGatewayNotes();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-GetPaymentgatewayNotes " + ex.Message);
            }
        }
    }
}
