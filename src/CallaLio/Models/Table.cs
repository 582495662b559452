namespace CallaLio.Models
{
    /// <summary>
    /// A poker ring-game table: a row of the lobby's RingGameTables, and the base of the table's
    /// view model (GameTablesViewModel), as CreateRummyTable is of the rummy one.
    /// </summary>
    public class Table : ChangePropertyClass
    {
        public long tableid { get; set; }
        public string GameID { get; set; }
        public string TableName { get; set; }
        public string ColorCode { get; set; }
        public double Blinds { get; set; }
        public string MinMax { get; set; }
        public double Max_Limit { get; set; }
        public int Maxplayers { get; set; }
        public int AvlPlayers { get; set; }
        public string TotalPlayers { get; set; }
        public int WaitingPlrs { get; set; }
        public bool IsGPSEnable { get; set; }
        public bool IsPassword { get; set; }
        public string Password { get; set; }
        public bool IS_VERIFY_POP { get; set; }
    }
}
