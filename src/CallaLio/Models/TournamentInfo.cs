namespace CallaLio.Models
{
    /// <summary>A tournament table that the player watches (the "AddTourneyWatcherTables" message).</summary>
    public class TournamentInfo
    {
        public string Tournamentid { get; set; }
        public string tableid { get; set; }
        public string TournamentName { get; set; }
        public string LevelTime { get; set; }
        public string StartDateTime { get; set; }
    }
}
