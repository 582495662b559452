namespace CallaLio.Models
{
    /// <summary>
    /// The request of GetHandDetailsData / GetTourneyHandDetailsData.
    /// </summary>
    public class HandHistoryFilter
    {
        public int HandId { get; set; }
        public int GameId { get; set; }
        public int TournamentId { get; set; }
    }
}
