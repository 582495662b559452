namespace CallaLio.Models
{
    /// <summary>A prize of a rummy tournament's Prizes tab.</summary>
    public class RummyTourneyPrizesList
    {
        public string Rank { get; set; }
        public string PrizeValue { get; set; }
        public string InRound { get; set; }
        public string NickName { get; set; }
    }
}
