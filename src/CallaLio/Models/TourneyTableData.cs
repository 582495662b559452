namespace CallaLio.Models
{
    /// <summary>
    /// A table of a running poker tournament, as GetTourneyTables lists it.
    /// </summary>
    public class TourneyTableData
    {
        public int Tournamentid { get; set; }
        public int tableid { get; set; }
        public string TableID { get; set; }
        public string TableName { get; set; }
        public bool IsPlayerSeated { get; set; }
        public int Cnt { get; set; }
        public string TTChips { get; set; }
        public string CurrentLevel { get; set; }
        public string GameType { get; set; }
    }
}
