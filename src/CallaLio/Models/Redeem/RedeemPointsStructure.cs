namespace CallaLio.Models.Redeem
{
    /// <summary>A VIP redeem slab: reaching Points earns CreditEarn, at PointsperRewardCredit points a credit.</summary>
    public class RedeemPointsStructure
    {
        public int Points { get; set; }
        public double CreditEarn { get; set; }
        public int PointsperRewardCredit { get; set; }
    }
}
