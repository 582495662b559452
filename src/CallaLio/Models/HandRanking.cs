namespace CallaLio.Models
{
    /// <summary>
    /// A row of the hand rankings popup.
    /// </summary>
    public class HandRanking
    {
        public string HandRankingTitle { get; set; }
        public string HandRankingImage { get; set; }
    }
}
