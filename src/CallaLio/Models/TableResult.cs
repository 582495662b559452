namespace CallaLio.Models
{
    /// <summary>
    /// A row of the table's real-time results.
    /// </summary>
    public class TableResult
    {
        public string PlayerName { get; set; }
        public double BuyIn { get; set; }
        public double Winnings { get; set; }
    }
}
