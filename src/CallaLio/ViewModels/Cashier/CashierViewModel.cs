/*
 * Holds the cashier's bindable state and runs each cashier action as one server call. Call builds
 * the request through Request, which adds the player's SkinId and UserId, sends it through
 * WebServiceCall and parses the reply. A missing reply puts the no-connection text on the message
 * line. Actions that the server may refuse pass the reply through Refusal, and ShowMessage puts
 * any refusal text on that line. Results update these properties, sometimes also the app-wide user
 * model, and raise the events the pages listen to. A deposit takes two steps: GetDepositAmount
 * locks further deposits and opens the payment URL, then GetRefrenceId checks the order and
 * unlocks deposits.
 */
using CallaLio.Models;
using CallaLio.Models.BankAccounts;
using CallaLio.Models.CommanModels;
using CallaLio.Models.Redeem;
using CallaLio.UtilityClasses;
using CallaLio.Views.Cashier;
using CallaLio.Views.Lobby;
using CallaLio.Views.Menu;
using CallaLio.WebCall;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CallaLio.ViewModels.Cashier
{
    /// <summary>
    /// The cashier's state and its calls to the game server. Refusals and results go to
    /// WithdrawMsg, the page's message line.
    /// </summary>
    public class CashierViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Raised by GetMessagesList with the first page of messages and a command that loads later
        /// pages into the same collection.
        /// </summary>
        public event EventHandler<CommanPopUps> NotifyListView;
        /// <summary>
        /// Raised after GetPlayerBalance, WithdrawRequest and RedeemVIPPoints have written new chip
        /// values, so a wallet display can read them again.
        /// </summary>
        public event Action UpdateWalletCallback;
        /// <summary>
        /// Raised by GetSavedBanksList once SavedBanksList holds the accounts it has just read.
        /// </summary>
        public event Action GetBankList;

        public MainTabPage LobbyPageRef { get; set; }
        /// <summary>
        /// GetDepositAmount and GetCashOutAmount call back into this page; when it is null the
        /// reply is still read but nothing is opened.
        /// </summary>
        public CashierHomePage CashierPageRef { get; set; }

        /// <summary>
        /// The last array read by GetSavedBanksList, kept whole for GetJSONSaveBankDetails and
        /// GetJSONWithdrawBankDetails; it stays null until a first array reply arrives.
        /// </summary>
        JArray LastSavedBanks;

        #region Page
        string _TabTitle; public string TabTitle { get => _TabTitle; set => SetProperty(ref _TabTitle, value); }
        bool _IsEnablePage = true; public bool IsEnablePage { get => _IsEnablePage; set => SetProperty(ref _IsEnablePage, value); }
        bool _IsShowLoadrPage; public bool IsShowLoadrPage { get => _IsShowLoadrPage; set => SetProperty(ref _IsShowLoadrPage, value); }
        string _WithdrawMsg; public string WithdrawMsg { get => _WithdrawMsg; set => SetProperty(ref _WithdrawMsg, value); }
        bool _IsShowWithdrawMsg; public bool IsShowWithdrawMsg { get => _IsShowWithdrawMsg; set => SetProperty(ref _IsShowWithdrawMsg, value); }
        #endregion

        #region Dashboard
        /// <summary>
        /// Only WithdrawRequest sets this in this class; GetPlayerBalance writes the chip count to
        /// the app-wide user model instead.
        /// </summary>
        double _AvailableCredit; public double AvailableCredit { get => _AvailableCredit; set => SetProperty(ref _AvailableCredit, value); }
        /// <summary>
        /// Local copy of the VIP chip count; RedeemVIPPoints zeroes it, while
        /// GetRedeemPointsStructure compares against the app-wide count, not this one.
        /// </summary>
        int _VIPChips; public int VIPChips { get => _VIPChips; set => SetProperty(ref _VIPChips, value); }
        string _EmailId; public string EmailId { get => _EmailId; set => SetProperty(ref _EmailId, value); }
        /// <summary>
        /// The address typed for ChangeEmailAddress; EmailId takes it only when the server answers
        /// "1".
        /// </summary>
        string _NewEmailId; public string NewEmailId { get => _NewEmailId; set => SetProperty(ref _NewEmailId, value); }
        bool _IsEmailVerified; public bool IsEmailVerified { get => _IsEmailVerified; set => SetProperty(ref _IsEmailVerified, value); }
        List<TransactionHistoryItem> _HistoryList; public List<TransactionHistoryItem> HistoryList { get => _HistoryList; set => SetProperty(ref _HistoryList, value); }
        #endregion

        #region Deposit
        string _DepositAmount; public string DepositAmount { get => _DepositAmount; set => SetProperty(ref _DepositAmount, value); }
        string _DepositPromocode; public string DepositPromocode { get => _DepositPromocode; set => SetProperty(ref _DepositPromocode, value); }
        /// <summary>
        /// Gate for GetDepositAmount: cleared when an order is accepted and set again by
        /// GetRefrenceId, so this view model cannot start a second order until the first has been
        /// checked.
        /// </summary>
        bool _IsAllowDeposit = true; public bool IsAllowDeposit { get => _IsAllowDeposit; set => SetProperty(ref _IsAllowDeposit, value); }
        /// <summary>
        /// Sent as PaymentGatewayType with every deposit request.
        /// </summary>
        string _PaymentGatewayType = "PayUMoney"; public string PaymentGatewayType { get => _PaymentGatewayType; set => SetProperty(ref _PaymentGatewayType, value); }
        /// <summary>
        /// Order id from the last accepted deposit; GetRefrenceId asks the server about this order.
        /// </summary>
        public string LastOrderId { get; set; }
        string _PaymentGatewayNote; public string PaymentGatewayNote { get => _PaymentGatewayNote; set => SetProperty(ref _PaymentGatewayNote, value); }
        #endregion

        #region Withdraw
        bool _IsEnabledWithdrawtextbox = true; public bool IsEnabledWithdrawtextbox { get => _IsEnabledWithdrawtextbox; set => SetProperty(ref _IsEnabledWithdrawtextbox, value); }
        bool _IsAllowWithdraw = true; public bool IsAllowWithdraw { get => _IsAllowWithdraw; set => SetProperty(ref _IsAllowWithdraw, value); }
        string _WithdrawAmount; public string WithdrawAmount { get => _WithdrawAmount; set => SetProperty(ref _WithdrawAmount, value); }
        /// <summary>
        /// Sent with both the withdraw-conditions check and the withdraw request itself.
        /// </summary>
        string _Password; public string Password { get => _Password; set => SetProperty(ref _Password, value); }
        string _WithdrawAccountNo; public string WithdrawAccountNo { get => _WithdrawAccountNo; set => SetProperty(ref _WithdrawAccountNo, value); }
        /// <summary>
        /// The account id sent as BankAccountId by both withdraw calls.
        /// </summary>
        string _WithdrawSelBankID; public string WithdrawSelBankID { get => _WithdrawSelBankID; set => SetProperty(ref _WithdrawSelBankID, value); }
        string _WithdrawSelBankName = "Select Bank"; public string WithdrawSelBankName { get => _WithdrawSelBankName; set => SetProperty(ref _WithdrawSelBankName, value); }
        string _WithdrawDocumentID; public string WithdrawDocumentID { get => _WithdrawDocumentID; set => SetProperty(ref _WithdrawDocumentID, value); }
        string _WithdrawIFSCCode; public string WithdrawIFSCCode { get => _WithdrawIFSCCode; set => SetProperty(ref _WithdrawIFSCCode, value); }
        string _SavedBankName; public string SavedBankName { get => _SavedBankName; set => SetProperty(ref _SavedBankName, value); }
        string _SavedAccountNumber; public string SavedAccountNumber { get => _SavedAccountNumber; set => SetProperty(ref _SavedAccountNumber, value); }
        string _BankAccountNumber; public string BankAccountNumber { get => _BankAccountNumber; set => SetProperty(ref _BankAccountNumber, value); }
        string _BankAccountName; public string BankAccountName { get => _BankAccountName; set => SetProperty(ref _BankAccountName, value); }
        string _PlayerFirstName; public string PlayerFirstName { get => _PlayerFirstName; set => SetProperty(ref _PlayerFirstName, value); }
        string _PlayerLastName; public string PlayerLastName { get => _PlayerLastName; set => SetProperty(ref _PlayerLastName, value); }
        string _PlayerComment; public string PlayerComment { get => _PlayerComment; set => SetProperty(ref _PlayerComment, value); }
        GridLength _CashWExplblRowHeight = new GridLength(0); public GridLength CashWExplblRowHeight { get => _CashWExplblRowHeight; set => SetProperty(ref _CashWExplblRowHeight, value); }
        bool _IsPendingReqTransExists; public bool IsPendingReqTransExists { get => _IsPendingReqTransExists; set => SetProperty(ref _IsPendingReqTransExists, value); }
        /// <summary>
        /// Built by GetPendingRequests from the server's list; IsPendingReqTransExists follows
        /// whether that list has any rows.
        /// </summary>
        PlayerPendingTransactions _ObjPendingWithdrawTrans; public PlayerPendingTransactions ObjPendingWithdrawTrans { get => _ObjPendingWithdrawTrans; set => SetProperty(ref _ObjPendingWithdrawTrans, value); }
        #endregion

        #region Banks
        /// <summary>
        /// Filled by GetSavedBanksList with one SelectedBanks entry per saved account; each entry's
        /// Value is the account id.
        /// </summary>
        List<ItemDataSource> _SavedBanksList = new List<ItemDataSource>(); public List<ItemDataSource> SavedBanksList { get => _SavedBanksList; set => SetProperty(ref _SavedBanksList, value); }
        /// <summary>
        /// Filled by GetAllBanksList; each item's Value is the server's BankID and its
        /// DisplayString is the bank name.
        /// </summary>
        List<ItemDataSource> _AllBanksList = new List<ItemDataSource>(); public List<ItemDataSource> AllBanksList { get => _AllBanksList; set => SetProperty(ref _AllBanksList, value); }
        ObservableCollection<AllBanks> _WithdrawSavedBankList; public ObservableCollection<AllBanks> WithdrawSavedBankList { get => _WithdrawSavedBankList; set => SetProperty(ref _WithdrawSavedBankList, value); }
        string _AddBankSelBankName = "Select Bank"; public string AddBankSelBankName { get => _AddBankSelBankName; set => SetProperty(ref _AddBankSelBankName, value); }
        /// <summary>
        /// Sent as BankID by GetBankDetailsSave, next to AddBankSelBankName as BankName.
        /// </summary>
        string _AddBankSelBankID; public string AddBankSelBankID { get => _AddBankSelBankID; set => SetProperty(ref _AddBankSelBankID, value); }
        string _AddBankAccountNo; public string AddBankAccountNo { get => _AddBankAccountNo; set => SetProperty(ref _AddBankAccountNo, value); }
        string _AddBankIFSCCode; public string AddBankIFSCCode { get => _AddBankIFSCCode; set => SetProperty(ref _AddBankIFSCCode, value); }
        string _AddBankFirstName; public string AddBankFirstName { get => _AddBankFirstName; set => SetProperty(ref _AddBankFirstName, value); }
        string _AddBankLastName; public string AddBankLastName { get => _AddBankLastName; set => SetProperty(ref _AddBankLastName, value); }
        /// <summary>
        /// This and IsVerifiedBankAccount are set once per row by GetSavedBanksList, so with
        /// several accounts they hold the last row's values; an empty array leaves them as they
        /// were.
        /// </summary>
        string _BankAccountStatusMsg; public string BankAccountStatusMsg { get => _BankAccountStatusMsg; set => SetProperty(ref _BankAccountStatusMsg, value); }
        bool _IsVerifiedBankAccount; public bool IsVerifiedBankAccount { get => _IsVerifiedBankAccount; set => SetProperty(ref _IsVerifiedBankAccount, value); }
        ImageSource _BankDocImg = "AddFiles.png"; public ImageSource BankDocImg { get => _BankDocImg; set => SetProperty(ref _BankDocImg, value); }
        string _BankDocPathName; public string BankDocPathName { get => _BankDocPathName; set => SetProperty(ref _BankDocPathName, value); }
        /// <summary>
        /// Raw bytes of the chosen document; GetBankDetailsSave sends them as Base64, or sends a
        /// null Document when none is set.
        /// </summary>
        public byte[] BankDocImageArray { get; set; }
        #endregion

        #region Redeem, KYC, messages
        /// <summary>
        /// Set by GetRedeemPointsStructure and cleared by RedeemVIPPoints after a redeem succeeds.
        /// </summary>
        bool _IsAllowRedeem; public bool IsAllowRedeem { get => _IsAllowRedeem; set => SetProperty(ref _IsAllowRedeem, value); }
        List<RedeemPointsStructure> _RedeemStructureList; public List<RedeemPointsStructure> RedeemStructureList { get => _RedeemStructureList; set => SetProperty(ref _RedeemStructureList, value); }
        string _KYCStatus; public string KYCStatus { get => _KYCStatus; set => SetProperty(ref _KYCStatus, value); }
        string _KYCNote; public string KYCNote { get => _KYCNote; set => SetProperty(ref _KYCNote, value); }
        string _PANCardNumber; public string PANCardNumber { get => _PANCardNumber; set => SetProperty(ref _PANCardNumber, value); }
        string _AdharCardNumber; public string AdharCardNumber { get => _AdharCardNumber; set => SetProperty(ref _AdharCardNumber, value); }
        ObservableCollection<PlayerMessage> _MessagesList; public ObservableCollection<PlayerMessage> MessagesList { get => _MessagesList; set => SetProperty(ref _MessagesList, value); }
        #endregion

        /// <summary>A request with the player's SkinId and UserId, plus the given fields.</summary>
        static JObject Request(object fields = null)
        {
            // The fields are serialised by property name, then SkinId and UserId are written last
            // and override any field with the same name. Example: new { Amount = "100" } becomes
            // an object with Amount, SkinId and UserId; null fields give only the two ids.
            var request = fields == null ? new JObject() : JObject.FromObject(fields);
            request["SkinId"] = App.objMainUserViewModel.SkinID;
            request["UserId"] = App.objMainUserViewModel.UserId;
            return request;
        }

        /// <summary>The reply parsed, or null (and the no-connection message) when there is none.</summary>
        async Task<JToken> Call(string method, object fields = null)
        {
            // A reply counts as missing only when it is null; any other reply is parsed whole, so
            // a non-JSON reply throws into the caller's catch.
            string reply = await WebServiceCall.GetDataFromAPI(method, Request(fields));
            if (reply == null)
            {
                // The no-connection text is shown before the null return, so callers that simply
                // return on null need not show anything themselves.
                ShowMessage(ModCommon.CLnoInternetConnectionError);
                return null;
            }
            return JToken.Parse(reply);
        }

        /// <summary>
        /// The only place the message line is written; null or empty text hides it.
        /// </summary>
        void ShowMessage(string message)
        {
            WithdrawMsg = message;
            IsShowWithdrawMsg = !string.IsNullOrEmpty(message);
        }

        /// <summary>The server's refusal, or null when the reply is a result.</summary>
        static string Refusal(JToken reply) =>
            reply is JObject obj && obj["Error"] != null ? (string)obj["Error"] : reply is JValue value && value.Type == JTokenType.String && (string)value != "1" ? (string)value : null;

        /// <summary>
        /// Writes the app-wide user model first and the local copies after. A field that cannot be
        /// converted throws part-way through, leaving the earlier values written and the wallet
        /// callback not raised.
        /// </summary>
        public async Task GetPlayerBalance()
        {
            try
            {
                // The "as JObject" turns an array or a bare string reply into null, so such a
                // reply is ignored just like a missing one.
                var reply = await Call("GetPlayerBalance") as JObject;
                if (reply == null)
                    return;
                App.objMainUserViewModel.PlayerChip = (double)reply["PlayerChip"];
                App.objMainUserViewModel.VIPChips = (int)reply["VIPChips"];
                App.objMainUserViewModel.IsEmailVerified = (bool)reply["IsEmailVerified"];
                VIPChips = (int)reply["VIPChips"];
                EmailId = (string)reply["EmailId"];
                IsEmailVerified = (bool)reply["IsEmailVerified"];
                UpdateWalletCallback?.Invoke();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-GetPlayerBalance " + ex.Message); }
        }

        public async Task GetTransactionHistory()
        {
            try
            {
                var reply = await Call("GetTransactionHistory");
                // The array of history rows replaces HistoryList whole; a missing reply keeps the
                // old list.
                if (reply != null)
                    HistoryList = reply.ToObject<List<TransactionHistoryItem>>();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-GetTransactionHistory " + ex.Message); }
        }

        public async Task GetDepositAmount()
        {
            try
            {
                // Stops a second order while the first is still waiting for GetRefrenceId.
                if (!IsAllowDeposit)
                    return;
                var reply = await Call("DepositMoney", new { Amount = DepositAmount, PromoCode = DepositPromocode, PaymentGatewayType });
                // Refusal returns the Error field when the reply is an object that has one, or the
                // text itself when the reply is a string other than "1"; otherwise it returns
                // null. Examples: {"Error":"X"} gives "X", "1" gives null, and an object without
                // Error gives null. A null reply also gives null, which is why the null check
                // follows.
                string refusal = Refusal(reply);
                if (refusal != null) { ShowMessage(refusal); return; }
                if (reply == null)
                    return;
                // The order id is kept for GetRefrenceId, and deposits are locked before the
                // payment page opens.
                LastOrderId = (string)reply["OrderId"];
                IsAllowDeposit = false;
                // If no page is attached, no URL is opened, yet deposits stay locked until
                // GetRefrenceId runs.
                CashierPageRef?.OnOpenDepositPage((string)reply["PaymentUrl"]);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-GetDepositAmount " + ex.Message); }
        }

        /// <summary>After the gateway: the order's state, then the balance.</summary>
        public async Task GetRefrenceId()
        {
            try
            {
                // Asks about LastOrderId, which is still null if no deposit has been accepted yet.
                var reply = await Call("GetDepositStatus", new { OrderId = LastOrderId });
                // Example: Status "S" with OrderId "7" shows "Deposit S (7)"; a reply that is not
                // an object shows nothing.
                if (reply is JObject obj)
                    ShowMessage("Deposit " + obj["Status"] + " (" + obj["OrderId"] + ")");
                // Deposits unlock whatever the reply was, a missing one included, so a failed
                // check does not leave deposits locked; the balance is then read again.
                IsAllowDeposit = true;
                await GetPlayerBalance();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-GetRefrenceId " + ex.Message); }
        }

        public async Task GetPaymentGatewayNotes()
        {
            try
            {
                var reply = await Call("GetPaymentGatewayNotes");
                // The reply is expected to be a JSON string, and its text becomes the note.
                if (reply != null)
                    PaymentGatewayNote = (string)reply;
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-GetPaymentGatewayNotes " + ex.Message); }
        }

        public async Task GetAllBanksList()
        {
            try
            {
                var reply = await Call("GetAllBanks");
                if (reply == null)
                    return;
                // Each element of the reply array must be an object with BankName and BankID; the
                // list is replaced whole.
                AllBanksList = reply.Select(b => new ItemDataSource { DisplayString = (string)b["BankName"], Value = (string)b["BankID"] }).ToList();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-GetAllBanksList " + ex.Message); }
        }

        public async Task GetBankDetailsSave()
        {
            try
            {
                // Sends the add-bank form fields; DocumentName comes from BankDocPathName, and
                // Document is the Base64 of BankDocImageArray, or null when no document is held.
                var reply = await Call("SaveBankDetails", new
                {
                    BankID = AddBankSelBankID,
                    BankName = AddBankSelBankName,
                    AccountNumber = AddBankAccountNo,
                    IFSCCode = AddBankIFSCCode,
                    FirstName = AddBankFirstName,
                    LastName = AddBankLastName,
                    DocumentName = BankDocPathName,
                    Document = BankDocImageArray == null ? null : Convert.ToBase64String(BankDocImageArray)
                });
                if (reply == null)
                    return;
                // A reply of "1" shows the success text; any other string reply is shown as the
                // server wrote it.
                ShowMessage((string)reply == "1" ? "Bank account saved" : (string)reply);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-GetBankDetailsSave " + ex.Message); }
        }

        /// <summary>The saved accounts as withdraw dropdown items, the pending requests and the balance.</summary>
        public async Task GetSavedBanksList()
        {
            try
            {
                // A reply that is not an array becomes null here, so the rows are skipped, but the
                // pending requests and the balance below are still refreshed.
                var reply = await Call("GetSavedBankAccounts") as JArray;
                if (reply != null)
                {
                    LastSavedBanks = reply;
                    var list = new List<ItemDataSource>();
                    foreach (JObject row in reply)
                    {
                        // Each row nests the account under BankAccounts and carries its status
                        // fields beside it.
                        var account = (JObject)row["BankAccounts"];
                        // BANK_ACC_ID fills the int BankAccountId as well as the string BankID and
                        // Value; ACC_NO fills both AccountNo and AccountNumber. DisplayString
                        // joins the name and the number, so BankName "A" with ACC_NO "123" gives
                        // "A - 123".
                        list.Add(new SelectedBanks
                        {
                            BankAccountId = (int)account["BANK_ACC_ID"],
                            AccountNo = (string)account["ACC_NO"],
                            IFSCCode = (string)account["IFSC_CODE"],
                            BankName = (string)account["BankName"],
                            FirstName = (string)account["FIRST_NAME"],
                            LastName = (string)account["LAST_NAME"],
                            AccountNumber = (string)account["ACC_NO"],
                            BankID = (string)account["BANK_ACC_ID"],
                            DisplayString = account["BankName"] + " - " + account["ACC_NO"],
                            Value = (string)account["BANK_ACC_ID"]
                        });
                        BankAccountStatusMsg = (string)row["STATUS_MSG"];
                        IsVerifiedBankAccount = (bool)row["IS_AUTHENTICATED_BANK_ACCOUNT"];
                    }
                    // The list is assigned only after every row has been read, so a row that fails
                    // to convert leaves the previous SavedBanksList in place.
                    SavedBanksList = list;
                    GetBankList?.Invoke();
                }
                // These two run in order after the bank list, and each catches its own errors, so
                // a failure in one does not stop the other.
                await GetPendingRequests();
                await GetPlayerBalance();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-GetSavedBanksList " + ex.Message); }
        }

        public async Task GetPendingRequests()
        {
            try
            {
                var reply = await Call("GetPendingWithdrawRequests");
                if (reply == null)
                    return;
                // The reply array is converted whole; an empty array gives an empty list and sets
                // IsPendingReqTransExists to false.
                ObjPendingWithdrawTrans = new PlayerPendingTransactions { ObjPendingTransactions = reply.ToObject<List<PendingTransList>>() };
                IsPendingReqTransExists = ObjPendingWithdrawTrans.ObjPendingTransactions.Any();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-GetPendingRequests " + ex.Message); }
        }

        public async Task GetCashOutAmount()
        {
            try
            {
                // Amount, Password and BankAccountId are the same three fields that
                // WithdrawRequest sends.
                var reply = await Call("GetWithdrawConditions", new { Amount = WithdrawAmount, Password, BankAccountId = WithdrawSelBankID });
                string refusal = Refusal(reply);
                if (refusal != null) { ShowMessage(refusal); return; }
                if (reply == null)
                    return;
                // A reply that is neither a refusal nor null is converted to
                // WithdrawConditionsData for the confirmation popup.
                CashierPageRef?.OnShowWithdrawConfirmPopup(reply.ToObject<WithdrawConditionsData>());
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-GetCashOutAmount " + ex.Message); }
        }

        public async Task WithdrawRequest()
        {
            try
            {
                // Sends the player's comment along with the three fields that GetCashOutAmount
                // sends.
                var reply = await Call("WithdrawRequest", new { Amount = WithdrawAmount, Password, BankAccountId = WithdrawSelBankID, Comment = PlayerComment });
                string refusal = Refusal(reply);
                if (refusal != null) { ShowMessage(refusal); return; }
                if (reply == null)
                    return;
                // The new chip count from the reply sets both the app-wide model and
                // AvailableCredit, before the message, the refresh of pending requests and the
                // wallet callback.
                App.objMainUserViewModel.PlayerChip = (double)reply["PlayerChip"];
                AvailableCredit = App.objMainUserViewModel.PlayerChip;
                ShowMessage("Withdrawal request " + reply["RequestId"] + " sent");
                await GetPendingRequests();
                UpdateWalletCallback?.Invoke();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-WithdrawRequest " + ex.Message); }
        }

        public async Task GetRedeemPointsStructure()
        {
            try
            {
                var reply = await Call("GetRedeemPointsStructure");
                if (reply == null)
                    return;
                RedeemStructureList = reply.ToObject<List<RedeemPointsStructure>>();
                // True only when rows exist and the app-wide VIP count reaches the cheapest row;
                // the Count test keeps Min from running on an empty list. Example: rows of 100 and
                // 500 points with 250 VIP chips give true, and with 50 chips give false. The
                // app-wide count is whatever GetPlayerBalance last wrote.
                IsAllowRedeem = RedeemStructureList.Count > 0 && App.objMainUserViewModel.VIPChips >= RedeemStructureList.Min(r => r.Points);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-GetRedeemPointsStructure " + ex.Message); }
        }

        public async Task RedeemVIPPoints()
        {
            try
            {
                // No fields are sent beyond SkinId and UserId.
                var reply = await Call("RedeemVIPPoints");
                string refusal = Refusal(reply);
                if (refusal != null) { ShowMessage(refusal); return; }
                if (reply == null)
                    return;
                App.objMainUserViewModel.PlayerChip = (double)reply["PlayerChip"];
                // Only the local VIPChips is zeroed; the app-wide count keeps its value until
                // GetPlayerBalance runs again.
                VIPChips = 0;
                IsAllowRedeem = false;
                ShowMessage("Redeemed " + reply["CreditEarn"] + " credits");
                UpdateWalletCallback?.Invoke();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-RedeemVIPPoints " + ex.Message); }
        }

        public async Task GetKYCStatus()
        {
            try
            {
                // A reply that is not an object leaves every KYC field unchanged.
                var reply = await Call("GetKYCStatus") as JObject;
                if (reply == null)
                    return;
                KYCStatus = (string)reply["KYCStatus"];
                KYCNote = (string)reply["KYCNote"];
                PANCardNumber = (string)reply["PANCardNumber"];
                AdharCardNumber = (string)reply["AdharCardNumber"];
                PlayerFirstName = (string)reply["FirstName"];
                PlayerLastName = (string)reply["LastName"];
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-GetKYCStatus " + ex.Message); }
        }

        public async Task SaveKycDocument()
        {
            try
            {
                // Sends back the KYC fields as they were last read or edited, KYCStatus and
                // KYCNote included.
                var reply = await Call("SaveKYCDocument", new { KYCStatus, KYCNote, PANCardNumber, AdharCardNumber, FirstName = PlayerFirstName, LastName = PlayerLastName });
                if (reply == null)
                    return;
                // Any reply other than "1" is shown as it is; on "1" the status is read again from
                // the server.
                if ((string)reply != "1") { ShowMessage((string)reply); return; }
                ShowMessage("KYC documents submitted");
                await GetKYCStatus();
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-SaveKycDocument " + ex.Message); }
        }

        /// <summary>
        /// Page size used in every GetPlayerMessages request.
        /// </summary>
        internal const int MessagePageSize = 20;

        public async Task GetMessagesList()
        {
            try
            {
                // The collection is rebuilt from index 0, so any pages loaded earlier are dropped.
                MessagesList = new ObservableCollection<PlayerMessage>(await GetMessages(0));
                // The command wraps LoadMoreMessages, which adds to this same MessagesList
                // instance.
                NotifyListView?.Invoke(this, new CommanPopUps { AccountStatusDataList = MessagesList, OnLoadMore = new LoadMoreCommand(LoadMoreMessages) });
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-GetMessagesList " + ex.Message); }
        }

        /// <summary>
        /// Needs GetMessagesList to have run first, since it appends to the collection that method
        /// creates. Example: a startIndex of 20 asks the server for StartIndex 20 and PageSize 20.
        /// </summary>
        async Task LoadMoreMessages(int startIndex)
        {
            foreach (var message in await GetMessages(startIndex))
                MessagesList.Add(message);
        }

        async Task<List<PlayerMessage>> GetMessages(int startIndex)
        {
            // There is no catch here, so a parse failure reaches the caller; a missing reply gives
            // an empty list, and nothing is added.
            var reply = await Call("GetPlayerMessages", new { StartIndex = startIndex, PageSize = MessagePageSize });
            return reply == null ? new List<PlayerMessage>() : reply.ToObject<List<PlayerMessage>>();
        }

        public async Task ChangeEmailAddress()
        {
            try
            {
                var reply = await Call("ChangeEmailAddress", new { EmailId = NewEmailId });
                if (reply == null)
                    return;
                // "1" means the address changed: the new one is stored and marked unverified both
                // here and in the app-wide model. "3" gets its own message, and any other reply is
                // shown as it was written.
                if ((string)reply == "1")
                {
                    EmailId = NewEmailId;
                    IsEmailVerified = false;
                    App.objMainUserViewModel.IsEmailVerified = false;
                    ShowMessage("Email id changed");
                }
                else if ((string)reply == "3")
                    ShowMessage("Email already exists!!!");
                else
                    ShowMessage((string)reply);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error CashierViewModel-ChangeEmailAddress " + ex.Message); }
        }

        /// <summary>The raw reply: a JSON string "acct|holder", or "" when the bank has no saved account.</summary>
        public async Task<string> GetPlayerWithdrawAccountDetials(string bankName)
        {
            // Bypasses Call: the reply is not parsed, no no-connection message is shown, and a
            // missing reply comes back as null.
            return await WebServiceCall.GetDataFromAPI("GetPlayerWithdrawAccountDetails", Request(new { BankName = bankName }));
        }

        /// <summary>
        /// Spaces are removed and case is ignored, so "Bank Of India" gives "BankofIndia"; any
        /// other name comes back unchanged, and null comes back as null.
        /// </summary>
        public string GetBankImage(string bankName) =>
            bankName != null && bankName.Replace(" ", "").Equals("BankofIndia", StringComparison.OrdinalIgnoreCase) ? "BankofIndia" : bankName;

        /// <summary>
        /// Null until GetSavedBanksList has stored an array; otherwise a new JArray built from the
        /// stored rows.
        /// </summary>
        public object GetJSONSaveBankDetails() => LastSavedBanks == null ? null : new JArray(LastSavedBanks);

        /// <summary>
        /// Like GetJSONSaveBankDetails, but keeps only the BankAccounts object of each row.
        /// </summary>
        public object GetJSONWithdrawBankDetails() => LastSavedBanks == null ? null : new JArray(LastSavedBanks.Select(r => r["BankAccounts"]));

        /// <summary>A row of BankListForWithdrawPopup.</summary>
        public class AllBanks : ChangePropertyClass
        {
            /// <summary>
            /// A row of the withdraw bank list: its name, its id and two image opacities.
            /// </summary>
            string _MyBankName; public string MyBankName { get => _MyBankName; set => SetProperty(ref _MyBankName, value); }
            string _BankID; public string BankID { get => _BankID; set => SetProperty(ref _BankID, value); }
            double _ImageOpacity1; public double ImageOpacity1 { get => _ImageOpacity1; set => SetProperty(ref _ImageOpacity1, value); }
            double _ImageOpacity2; public double ImageOpacity2 { get => _ImageOpacity2; set => SetProperty(ref _ImageOpacity2, value); }
        }
    }
}
