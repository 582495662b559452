using CallaLio.Views.Menu;

namespace CallaLio.Models.BankAccounts
{
    /// <summary>A saved bank account, as an item of the withdraw banks' dropdown.</summary>
    public class SelectedBanks : ItemDataSource
    {
        public int BankAccountId { get; set; }
        public string AccountNo { get; set; }
        public string BranchAdd { get; set; }
        public string PrimaryFontFamily { get; set; }
        public string BranchName { get; set; }
    }
}
