namespace CallaLio.Models
{
    /// <summary>A row of the cashier's history.</summary>
    public class TransactionHistoryItem
    {
        public string TYPE { get; set; }
        public double Amount { get; set; }
        public string DATE { get; set; }
        public string REFERENCE { get; set; }
    }
}
