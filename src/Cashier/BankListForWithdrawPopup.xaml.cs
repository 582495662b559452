/*
 * Shows a popup list of banks for a withdrawal and reports the bank the user picks. The
 * constructor copies each item of a dynamic collection into a bank entry with the first image
 * visible and the second hidden, then binds the entries to the list view. A tap marks the chosen
 * bank by swapping the two opacities and fetches saved account details by the bank's name. It then
 * raises WithdrawBankMenuCommand with the bank data and closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.ViewModels.Cashier;

namespace CallaLio.Views.Cashier {
        [XamlCompilation(XamlCompilationOptions.Compile)]
        public partial class BankListForWithdrawPopup : PopupPage {
                /// <summary>
                /// Set in the constructor; the tap handler reads it both to reset every entry and
                /// to find the selected one.
                /// </summary>
                IEnumerable<CashierViewModel.AllBanks> BankListData;
                readonly CashierViewModel vm = new CashierViewModel();

                /// <summary>
                /// ArrBank holds the bank name at index 0 and the bank ID at index 1, followed by
                /// two account fields only when saved details were found.
                /// </summary>
                public delegate void WithdrawBankMenuCommandDelegate(List<string> ArrBank);
                public event WithdrawBankMenuCommandDelegate WithdrawBankMenuCommand;

                /// <summary>
                /// Raised only when the fetched account details split into at least two parts.
                /// </summary>
                public delegate void DisableAcctNumFieldWithDrawDelegate();
                public event DisableAcctNumFieldWithDrawDelegate DisableAcctNumFieldWithDraw;

                public BankListForWithdrawPopup(dynamic TempObj) {
                        BindingContext = vm;
                        InitializeComponent();
                        ObservableCollection<CashierViewModel.AllBanks> _BankList = new ObservableCollection<CashierViewModel.AllBanks>();
                        foreach (dynamic ObjTemp in TempObj) {
                                var cashierVm = new CashierViewModel.AllBanks {
                                        MyBankName = ObjTemp.MyBankName,
                                        BankID = ObjTemp.BankID,
                                        ImageOpacity1 = 1,
                                        ImageOpacity2 = 0
                                };
                                _BankList.Add(cashierVm);
                        }
                        vm.WithdrawSavedBankList = _BankList;
                        BankListData = vm.WithdrawSavedBankList;
                        BankListView.ItemsSource = vm.WithdrawSavedBankList;
                }

                /// <summary>
                /// Null items are ignored, and any exception is logged rather than rethrown.
                /// </summary>
                private void BankItemTapped(object sender, ItemTappedEventArgs e) {
                        try {
                                if (e.Item == null)
                                        return;
                                BankListItemTapped(e.Item);
                        } catch (Exception ex) {
                                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message);
                        }
                }

                public async void BankListItemTapped(dynamic ObjTemp) {
                        try {
                                // Resetting every entry first means at most the tapped entry has
                                // ImageOpacity2 of 1 when the filter below runs.
                                foreach (CashierViewModel.AllBanks Bank in BankListData) {
                                        Bank.ImageOpacity2 = 0;
                                        Bank.ImageOpacity1 = 1;
                                }
                                ObjTemp.ImageOpacity1 = 0;
                                ObjTemp.ImageOpacity2 = 1;
                                List<string> ArrBank = new List<string>();
                                // The break keeps only the first match, so this adds exactly one
                                // name and one ID.
                                foreach (CashierViewModel.AllBanks Obj in BankListData.Where(x => x.ImageOpacity2 == 1)) {
                                        ArrBank.Add(Obj.MyBankName);
                                        ArrBank.Add(Obj.BankID);
                                        break;
                                }
                                // The response is read as a JSON string. If no entry matched,
                                // ArrBank[0] throws, and the catch below logs the error.
                                string AcctNum = JsonConvert.DeserializeObject<string>(await vm.GetPlayerWithdrawAccountDetials(ArrBank[0]).ConfigureAwait(true));
                                if (!string.IsNullOrWhiteSpace(AcctNum)) {
                                        // For example, "A|B" adds A and B to ArrBank, while parts
                                        // after the second are dropped. A value without '|' adds
                                        // nothing and leaves the account field enabled.
                                        string[] DetailsArr = AcctNum.Split('|');
                                        if (DetailsArr.Length > 1) {
                                                ArrBank.Add(DetailsArr[0]);
                                                ArrBank.Add(DetailsArr[1]);
                                                DisableAcctNumFieldWithDraw?.Invoke();
                                        }
                                }
                                if (ArrBank.Count > 0) {
                                        WithdrawBankMenuCommand?.Invoke(ArrBank);
                                        // The caller is notified first, and the top popup is
                                        // popped only if the stack is not empty.
                                        if (PopupNavigation.Instance.PopupStack.Count > 0) {
                                                await PopupNavigation.Instance.PopAsync();
                                        }
                                }
                        } catch (Exception ex) {
                                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message);
                        }
                }

                /// <summary>
                /// Closes without selecting a bank; any error from popping is swallowed.
                /// </summary>
                async void OnBtnClosePopup(object sender, EventArgs args) {
                        try {
                                if (PopupNavigation.Instance.PopupStack.Count > 0) {
                                        await PopupNavigation.Instance.PopAsync();
                                }
                        } catch (Exception) {
                        }
                }
                /// <summary>
                /// Returning false leaves back-button handling to the default behavior.
                /// </summary>
                protected override bool OnBackButtonPressed() => false;
        }
}
