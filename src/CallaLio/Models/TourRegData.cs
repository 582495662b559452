namespace CallaLio.Models
{
    /// <summary>
    /// GetRegAllowedStatus's reply: whether the player may register (REGALWD "Y"), the buy-in and the bounty values.
    /// </summary>
    public class TourRegData
    {
        public string REGALWD { get; set; }
        public string MinLimit { get; set; }
        public string TourneyChips { get; set; }
        public string VipPoints { get; set; }
        public string BountyType { get; set; }
        public string BountyFee { get; set; }
        public string BountyPool { get; set; }
        public string BountyDesc { get; set; }
        public string BountyPlayer { get; set; }
    }
}
