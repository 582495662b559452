namespace CallaLio.Models
{
    /// <summary>
    /// The request of GetVisualizerHands: dates as yyyy-MM-dd, GameType AT for any, HandType WON, LOST or ALL.
    /// </summary>
    public class HandVisualizerFilter
    {
        public long UserId { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string GameType { get; set; }
        public string HandType { get; set; }
    }
}
