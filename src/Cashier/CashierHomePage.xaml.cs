/*
 * Runs the cashier screen's tab switching, bank dropdowns and popups. SetTabs is the hub: tab
 * taps, popup callbacks and refresh events all route through it. It calls HideAllTabs to hide
 * every panel and dim every tab box, then shows one panel at full opacity, loads that tab's data
 * through the view model vm, and re-enables the page. The dropdown handlers copy fields from the
 * tapped item into vm. The cancel-withdraw and withdraw-confirm popups are guarded by an
 * IsPageOpen flag, so a tap while one is open does not push a second copy.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Xamarin.Forms;
using CallaLio.ViewModels.Cashier;
using CallaLio.UtilityClasses;
using CallaLio.Models;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using CallaLio.Views.CommanPages;
using TouchEffect.EventArgs;
namespace CallaLio.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        public void OnMessagesClick(object sender, EventArgs args)
        {
            SetTabs("MESSAGES");
        }
        /// <summary>
        /// Tapping the profile image opens the DASHBOARD tab, the same panel the dashboard box
        /// shows.
        /// </summary>
        public void OnImageProfileClick(object sender, EventArgs args)
        {
            SetTabs("DASHBOARD");
        }

        private void PlayerComment_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e.NewTextValue != null)
                {
                    int iLength = e.NewTextValue.Length;
                }
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error EditClub-ClubNotice_TextChanged " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Because this is async void, callers cannot await it and the tab may still be loading
        /// when they continue. Each known header disables the page through IsEnablePage while it
        /// loads and re-enables it at the end. An exception in a branch is only logged, so
        /// IsEnablePage keeps whatever value it had when the throw happened. An unknown header only
        /// clears the withdraw message.
        /// </summary>
        public async void SetTabs(string Header)
        {
            try
            {
                // Runs on every call, so switching to any tab drops a withdraw message left by an
                // earlier attempt.
                vm.WithdrawMsg = "";
                vm.IsShowWithdrawMsg = false;
                if (Header == "DEPOSIT")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    vm.DepositAmount = "";
                    vm.DepositPromocode = "";
                    // Rate 1 and length 1 ms with a repeat callback that returns false run the
                    // callback once. The panel therefore becomes visible almost at once, through
                    // the animation system.
                    DepositMoney.Animate("SHOWTAB1", new Animation((double v) =>
                    {
                        DepositMoney.IsVisible = true;
                    }), 1, 1, Easing.Linear, null, () => false);
                    vm.TabTitle = "DEPOSIT";
                    this.DepositBox.Opacity = 1;
                    vm.IsEnablePage = true;
                }
                if (Header == "WITHDRAW")
                {
                    // IsAllowWithdraw is set false and then true a few lines later, so the value
                    // left after this branch is true.
                    vm.IsEnabledWithdrawtextbox = true;
                    vm.IsAllowWithdraw = false;
                    vm.IsEnablePage = false;
                    vm.IsAllowWithdraw = true;
                    await HideAllTabs();
                    this.WithdrawBox.Opacity = 1;
                    vm.IsShowWithdrawMsg = false;
                    vm.WithdrawMsg = "";
                    vm.TabTitle = "WITHDRAW";
                    // Takes a snapshot of the player's chip count from the app-wide user view
                    // model at the moment the tab opens. Later chip changes are not reflected
                    // until the tab is reopened.
                    vm.AvailableCredit = App.objMainUserViewModel.PlayerChip;
                    // The saved-bank list is awaited first, so the dropdown below is bound to the
                    // freshly loaded list rather than an older one.
                    await vm.GetSavedBanksList();
                    DroupDownWithdrawBanks.ItemDataSource = vm.SavedBanksList;
                    DroupDownWithdrawBanks.BindingContext = vm.SavedBanksList;
                    WithdrawMoney.Animate("SHOWTAB2", new Animation((double v) =>
                    {
                        WithdrawMoney.IsVisible = true;
                    }), 1, 1, Easing.Linear, null, () => false);
                    vm.IsEnablePage = true;
                    return;

                }
                if (Header == "REDEEM")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    this.RedeemBox.Opacity = 1;
                    vm.IsAllowRedeem = false;
                    vm.TabTitle = "REDEEM";
                    // The redemption structure is loaded before the panel is made visible. The
                    // ADDBANK branch does the opposite and shows its panel before loading banks.
                    await vm.GetRedeemPointsStructure();
                    Redeem.Animate("SHOWTAB3", new Animation((double v) =>
                    {
                        Redeem.IsVisible = true;
                    }), 1, 1, Easing.Linear, null, () => false);
                    vm.IsEnablePage = true;
                    return;
                }
                if (Header == "KYCDOCUMENT")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    this.KYCDocumentBox.Opacity = 1;
                    // KYC status is fetched on each visit, so reopening this tab, for example from
                    // OnCloseKYCPopup, refreshes it.
                    await vm.GetKYCStatus();
                    vm.IsShowWithdrawMsg = false;
                    vm.WithdrawMsg = "";
                    vm.TabTitle = "ADD KYC DOCS";
                    KYCDocument.Animate("SHOWTAB3", new Animation((double v) =>
                    {
                        KYCDocument.IsVisible = true;
                    }), 1, 1, Easing.Linear, null, () => false);
                    vm.IsEnablePage = true;
                    return;
                }

                if (Header == "ADDBANK")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    this.AddBankBox.Opacity = 1;
                    vm.TabTitle = "ADD BANK";
                    AddBank.Animate("SHOWTAB4", new Animation((double v) =>
                    {
                        AddBank.IsVisible = true;
                    }), 1, 1, Easing.Linear, null, () => false);
                    await vm.GetAllBanksList();
                    DroupDownBanks.ItemDataSource = vm.AllBanksList;
                    DroupDownBanks.BindingContext = vm.AllBanksList;
                    vm.IsEnablePage = true;
                    return;
                }
                if (Header == "DASHBOARD")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    this.DashboardBox.Opacity = 1;
                    vm.TabTitle = "DASHBOARD";
                    this.Profile.Animate("SHOWTAB5", new Animation((double v) =>
                    {
                        this.Profile.IsVisible = true;
                    }), 1, 1, Easing.Linear, null, () => false);
                    // These two run after the panel is shown and are not awaited here, so the page
                    // is re-enabled right after they are started.
                    BindDashBoardData();
                    GetHistory();
                    vm.IsEnablePage = true;
                    return;
                }
                if (Header == "MESSAGES")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    this.MessagesBox.Opacity = 1;
                    vm.TabTitle = "MESSAGES";
                    await vm.GetMessagesList();
                    MESSAGES.Animate("SHOWTAB8", new Animation((double v) =>
                    {
                        MESSAGES.IsVisible = true;
                    }), 1, 1, Easing.Linear, null, () => false);
                    vm.IsEnablePage = true;
                    return;
                }

            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-SetTabs " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Each tap toggles the bank list's visibility: tapping once opens it and tapping again
        /// closes it.
        /// </summary>
        public void OnAllbanksClick(object sender, EventArgs args)
        {
            if (DroupDownBanks.IsVisible)
            {
                DroupDownBanks.IsVisible = false;
            }
            else
            {
                DroupDownBanks.IsVisible = true;
            }
        }
        private void OnDropDownAllbanksItemClick(object sender, EventArgs args)
        {
            try
            {
                // The cast assumes the tap came from a list. Any other args type throws, and the
                // catch then just closes the dropdown.
                ItemTappedEventArgs eventArgs = (ItemTappedEventArgs)args;

                if (eventArgs.Item == null)
                {
                    return;
                }
                // The item is read through dynamic, so DisplayString and Value are resolved at
                // runtime. An item missing either property throws a binder exception, which is
                // caught and the dropdown is closed.
                dynamic myjson = eventArgs.Item;
                vm.AddBankSelBankName = myjson.DisplayString;
                vm.AddBankSelBankID = myjson.Value;
                DroupDownBanks.IsVisible = false;
            }
            catch (Exception)
            {
                DroupDownBanks.IsVisible = false;
            }
        }
        public void OnWithdrawbanksClick(object sender, EventArgs args)
        {
            if (DroupDownWithdrawBanks.IsVisible)
            {
                DroupDownWithdrawBanks.IsVisible = false;
            }
            else
            {
                DroupDownWithdrawBanks.IsVisible = true;
            }
        }
        /// <summary>
        /// Fills the withdraw form from a saved bank entry: the player's name, account number, bank
        /// ID and name, and the IFSC code, which is stored as WithdrawDocumentID.
        /// </summary>
        private void OnDropDownWithdrawBanksItemClick(object sender, EventArgs args)
        {
            try
            {
                ItemTappedEventArgs eventArgs = (ItemTappedEventArgs)args;

                if (eventArgs.Item == null)
                {
                    return;
                }
                dynamic myjson = eventArgs.Item;

                vm.PlayerFirstName = myjson.FirstName;
                vm.PlayerLastName = myjson.LastName;
                vm.WithdrawAccountNo = myjson.AccountNumber;
                vm.WithdrawSelBankID = myjson.BankID;
                vm.WithdrawSelBankName = myjson.BankName;
                vm.WithdrawDocumentID = myjson.IFSCCode;
                // Sets the row height to 110 pixels, converted to device-independent units so it
                // is the same physical size across screen densities.
                vm.CashWExplblRowHeight = new GridLength(App.ConvertHeightPixelsToDp(110), GridUnitType.Absolute);
                Task.Delay(1000);
                DroupDownWithdrawBanks.IsVisible = false;

            }
            catch (Exception Ex)
            {

            }
        }
        /// <summary>
        /// Contains no await, so it finishes synchronously even though callers await it. It hides
        /// all seven panels and sets all seven tab boxes to 0.3 opacity. The caller then raises
        /// only the chosen box back to 1.
        /// </summary>
        async Task HideAllTabs()
        {
            DepositMoney.IsVisible = false;
            WithdrawMoney.IsVisible = false;
            Redeem.IsVisible = false;
            KYCDocument.IsVisible = false;
            AddBank.IsVisible = false;
            Profile.IsVisible = false;
            MESSAGES.IsVisible = false;

            DashboardBox.Opacity = 0.3;
            DepositBox.Opacity = 0.3;
            WithdrawBox.Opacity = 0.3;
            RedeemBox.Opacity = 0.3;
            KYCDocumentBox.Opacity = 0.3;
            AddBankBox.Opacity = 0.3;
            MessagesBox.Opacity = 0.3;
        }
        /// <summary>
        /// Opens the deposit web view popup with the supplied URL. A one-shot three-minute timer
        /// then sets IsAllowDeposit back to true; returning false stops the timer after its first
        /// tick. If pushing the popup throws, deposits are allowed again at once.
        /// </summary>
        internal void OnOpenDepositPage(string Webwrl)
        {
            try
            {
                PopupNavigation.Instance.PushAsync(new DepositWebView("DepositMoney", Webwrl));
                Device.StartTimer(TimeSpan.FromMinutes(3), () =>
                {
                    vm.IsAllowDeposit = true;
                    return false;
                });
            }
            catch (Exception Ex)
            {
                vm.IsAllowDeposit = true;
            }
        }
        private async Task PopupCloseCommand()
        {
        }
        /// <summary>
        /// Closing the KYC popup returns to the KYC tab, which reloads the KYC status.
        /// </summary>
        private async Task OnCloseKYCPopup()
        {
            SetTabs("KYCDOCUMENT");
        }
        /// <summary>
        /// After a successful payment, the user is sent to the dashboard, whose history and data
        /// are rebound, and a reference ID is requested.
        /// </summary>
        private async Task OnPaymentSucccessfull()
        {
            SetTabs("DASHBOARD");
            vm.GetRefrenceId();
        }
        public void OnPaymentGatewayTap1(object sender, EventArgs args)
        {
            SetPaymentTab("PayUMoney");
        }
        public void OnPaymentGatewayTap2(object sender, EventArgs args)
        {
            SetPaymentTab("PayTM");
        }
        /// <summary>
        /// Only "PayTM" and "PayUMoney" change the gateway; any other name leaves
        /// PaymentGatewayType as it was.
        /// </summary>
        private void SetPaymentTab(string StrBtnName)
        {
            try
            {
                if (StrBtnName == "PayTM")
                {
                    vm.PaymentGatewayType = "PayTM";
                   
                }
                else if (StrBtnName == "PayUMoney")
                {
                    vm.PaymentGatewayType = "PayUMoney";
                    
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-SetPaymentTab " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Does nothing unless vm reports a pending withdraw transaction. If the cancel popup is
        /// still flagged open, a repeat tap returns early. Otherwise a new popup is built for the
        /// pending transaction and subscribed to RefreshWithdrawTab, so cancelling can reload the
        /// withdraw tab.
        /// </summary>
        private async void OnBtnPendingRequest(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (vm.IsPendingReqTransExists == true)
                {
                    if (ObjCancelWithdrawRequest != null && ObjCancelWithdrawRequest.IsPageOpen == true)
                    {
                        return;
                    }
                    ObjCancelWithdrawRequest = new CancelWithdrawRequest(vm.ObjPendingWithdrawTrans);
                    ObjCancelWithdrawRequest.IsPageOpen = true;
                    ObjCancelWithdrawRequest.RefreshWithdrawTab += OnRefreshWithdrawTab;
                    await PopupNavigation.Instance.PushAsync(ObjCancelWithdrawRequest, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage OnBtnPendingRequest " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Called by the cancel-withdraw popup. It reloads the withdraw tab, which resets messages,
        /// credit and the saved banks, and then the gateway notes.
        /// </summary>
        public void OnRefreshWithdrawTab()
        {
            SetTabs("WITHDRAW");
            GetPaymentgatewayNotes();
        }
        /// <summary>
        /// Uses the same IsPageOpen guard as the cancel popup, so only one confirmation popup is
        /// pushed while one is open. Confirm and close are both wired to this page's handlers
        /// before the popup is pushed.
        /// </summary>
        internal async void OnShowWithdrawConfirmPopup(WithdrawConditionsData ConfirmData)
        {
            try
            {
                if (ObjWithdrawConfirmPopup != null && ObjWithdrawConfirmPopup.IsPageOpen == true)
                {
                    return;
                }
                ObjWithdrawConfirmPopup = new WithdrawConfirmPopup(ConfirmData);
                ObjWithdrawConfirmPopup.IsPageOpen = true;
                ObjWithdrawConfirmPopup.PopupConfirm += WithdrawConfirmation_PopupConfirm;
                ObjWithdrawConfirmPopup.PopupClose += WithdrawConfirmation_PopupClose;
                await PopupNavigation.Instance.PushAsync(ObjWithdrawConfirmPopup, true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnShowWithdrawConfirmPopup " + ex.Message.ToString());
            }
        }

        public async void ForWithdrawBank(object sender, EventArgs args)
        {
            
        }
    }
}
