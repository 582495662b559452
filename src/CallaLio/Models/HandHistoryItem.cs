namespace CallaLio.Models
{
    /// <summary>
    /// A row of the hand-history list (PlayerHandHistory.objHandHistoryList): the hand, the
    /// player named on it, their cards and the board's cards (codes such as "AS"), and its game.
    /// </summary>
    public class HandHistoryItem
    {
        public int HandNumber { get; set; }
        public string PlayerName { get; set; }
        public string MyCard1 { get; set; }
        public string MyCard2 { get; set; }
        public string MyCard3 { get; set; }
        public string MyCard4 { get; set; }
        public string MyCard5 { get; set; }
        public string MyCard6 { get; set; }
        public string MyCard7 { get; set; }
        public string OpenCard1 { get; set; }
        public string OpenCard2 { get; set; }
        public string OpenCard3 { get; set; }
        public string OpenCard4 { get; set; }
        public string OpenCard5 { get; set; }
        public int HHCurentHandGameID { get; set; }
    }
}
