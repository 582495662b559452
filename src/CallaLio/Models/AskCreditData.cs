namespace CallaLio.Models
{
    /// <summary>
    /// What a buy-in / top-up form is opened with: the table's limits, the player's balance and
    /// chips on the table, the seat, and whether the player opened it (else it closes itself).
    /// </summary>
    public class AskCreditData
    {
        public double Min_Limit { get; set; }
        public double Max_Limit { get; set; }
        public double Credit { get; set; }
        public double TableCredit { get; set; }
        public double BigBlind { get; set; }
        public int SeatNo { get; set; }
        public bool IsManually { get; set; }
    }
}
