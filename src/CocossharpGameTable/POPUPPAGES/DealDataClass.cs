namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>A row of a tournament deal offer: place, player and payout.</summary>
    public class DealDataClass
    {
        public string PlayerSrNo { get; set; }
        public string PlayerName { get; set; }
        public string PlayerPayout { get; set; }
        public string PlayerColor { get; set; }
    }
}
