/*
 * Carries every figure of a withdrawal breakdown as a string, so each is shown as it is given. The
 * figures run from the requested amount, through the wager and VIP figures and the TDS amount, to
 * the total withdrawal and deposit.
 */
namespace CallaLio.Models
{
    /// <summary>The breakdown of a withdrawal, shown by WithdrawConfirmPopup.</summary>
    public class WithdrawConditionsData
    {
        public string WithdrawAmount { get; set; }
        public string ActualWithdraw { get; set; }
        public string WagerCharge { get; set; }
        public string AccumWagere { get; set; }
        public string ExpectedVIPPoint { get; set; }
        public string AccumVIP { get; set; }
        public string TDSAmount { get; set; }
        public string TotalWithdrawal { get; set; }
        public string TotalDeposit { get; set; }
    }
}
