namespace CallaLio.Models
{
    /// <summary>
    /// A rummy tournament of the tourney lobby, as GetTourneyLobbyData lists it.
    /// </summary>
    public class RummyTournamentList
    {
        public string TournamentId { get; set; }
        public string TournamentName { get; set; }
        public string TournamentDesc { get; set; }
        /// <summary>"1" when the asking player has joined.</summary>
        public string Joined { get; set; }
        /// <summary>NotStart, RegStart, SeatFull, RegEnd, Scheduled, Run, Complete or Cancel.</summary>
        public string Status { get; set; }
        public string EntryFee { get; set; }
        public string BuyInType { get; set; }
        public string TableName { get; set; }
        public string TableId { get; set; }
        public string MoneyType { get; set; }
        public string PrizeValue { get; set; }
        public string PlayerCount { get; set; }
        public string MaxPlayer { get; set; }
        public string TotalWinners { get; set; }
        public string StartDateTime { get; set; }
        public string ColorCode { get; set; }
    }
}
