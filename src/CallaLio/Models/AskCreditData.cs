namespace CallaLio.Models
{
    /// <summary>What the table's credit form offers: the limits, the balance and the seat.</summary>
    public class AskCreditData
    {
        public double Min_Limit { get; set; }
        public double Max_Limit { get; set; }
        /// <summary>The player's balance off the table.</summary>
        public double Credit { get; set; }
        public bool IsManually { get; set; }
        /// <summary>The chips the player has on the table now.</summary>
        public double TableCredit { get; set; }
        public int SeatNo { get; set; }
        /// <summary>The slider's step.</summary>
        public double BigBlind { get; set; }
    }
}
