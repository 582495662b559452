namespace CallaLio.Models
{
    /// <summary>
    /// A rummy table to open: the GetCreateRummyTable reply, or a tournament table built by the
    /// tournament pages. RummyGameTableViewModel builds on it.
    /// </summary>
    public class CreateRummyTable : ChangePropertyClass
    {
        public int TableID { get; set; }
        public string TableName { get; set; }
        public string GameID { get; set; }
        public double MaxPlayers { get; set; }
        public string MoneyType { get; set; }
        public string GameIP { get; set; }
        public int GamePort { get; set; }
        public double PointValue { get; set; }
        public double Minlimit { get; set; }
        public double Maxlimit { get; set; }
        public double Chips { get; set; }
        public int Deck { get; set; }
        public int NoOfDeals { get; set; }
        public int MySeatNo { get; set; }
        public string TournamentId { get; set; }
        public string TournamentName { get; set; }
        public string TournamentPrice { get; set; }
        public string TournamentEntryFee { get; set; }
    }
}
