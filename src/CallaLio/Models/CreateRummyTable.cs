namespace CallaLio.Models
{
    /// <summary>
    /// A rummy table to open: where its game server is and what it plays; tournament tables add the Tournament* values.
    /// </summary>
    public class CreateRummyTable : ChangePropertyClass
    {
        public string TableName { get; set; }
        public string GameID { get; set; }
        public int TableID { get; set; }
        public double MaxPlayers { get; set; }
        public string GameIP { get; set; }
        public int GamePort { get; set; }
        public string MoneyType { get; set; }
        public string TournamentId { get; set; }
        public string TournamentName { get; set; }
        public string TournamentEntryFee { get; set; }
        public string TournamentPrice { get; set; }
    }
}
