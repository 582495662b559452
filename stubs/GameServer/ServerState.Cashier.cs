// The stand-in for the game's server (not a product): the cashier's state of each player and its seed data.
using Newtonsoft.Json;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>Real money played so far.</summary>
        public double Wager { get; set; }
        public List<SavedBankAccount> BankAccounts { get; } = new List<SavedBankAccount>();
        public List<DepositOrder> Orders { get; } = new List<DepositOrder>();
        public List<WithdrawalRequest> Withdrawals { get; } = new List<WithdrawalRequest>();
        public KycDetails Kyc { get; set; } = new KycDetails();
        /// <summary>Oldest first.</summary>
        public List<CashierMessage> Messages { get; } = new List<CashierMessage>();
        /// <summary>The cashier's events, oldest first.</summary>
        public List<CashierEvent> History { get; } = new List<CashierEvent>();
        /// <summary>Given at login; the KYC upload's Basic auth checks it.</summary>
        public string PlayerToken { get; set; }
    }

    public class SavedBankAccount
    {
        public int Id { get; set; }
        public string BankID { get; set; }
        public string BankName { get; set; }
        public string AccountNumber { get; set; }
        public string IFSCCode { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DocumentName { get; set; }
        public bool HasDocument { get; set; }
    }

    public class DepositOrder
    {
        public string OrderId { get; set; }
        public double Amount { get; set; }
        public string PromoCode { get; set; }
        public string Gateway { get; set; }
        public bool Paid { get; set; }
    }

    public class WithdrawalRequest
    {
        public int RequestId { get; set; }
        public string TransId { get; set; }
        public double Amount { get; set; }
        public int BankAccountId { get; set; }
        public DateTime Date { get; set; }
        /// <summary>PENDING or CANCELLED.</summary>
        public string Status { get; set; }
    }

    public class KycDetails
    {
        public string Status { get; set; } = "NOT SUBMITTED";
        public string Note { get; set; } = "Submit your PAN and Aadhaar to withdraw.";
        public string PAN { get; set; }
        public string Aadhaar { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    public class CashierMessage
    {
        public string Subject { get; set; }
        public string Message { get; set; }
        public DateTime Date { get; set; }
    }

    public class CashierEvent
    {
        public string Type { get; set; }
        public double Amount { get; set; }
        public DateTime Date { get; set; }
        public string Reference { get; set; }
    }

    public class RedeemSlab
    {
        public int Points { get; set; }
        public int PointsperRewardCredit { get; set; }
        public double CreditEarn => Points / PointsperRewardCredit;
    }

    /// <summary>The banks, redeem slabs and promo codes of cashier.json.</summary>
    public class CashierSeed
    {
        public List<Dictionary<string, string>> Banks { get; set; }
        public List<RedeemSlab> RedeemSlabs { get; set; }
        public List<string> PromoCodes { get; set; }
        /// <summary>Accounts saved before the start, with the UserName of their player.</summary>
        public List<Dictionary<string, string>> BankAccounts { get; set; }
    }

    public partial class ServerState
    {
        CashierSeed cashier;
        public CashierSeed Cashier => cashier ??= JsonConvert.DeserializeObject<CashierSeed>(ReadSeedFile("cashier.json"));
        public int NextCashierId;
    }
}
