/*
 * Holds one bonus as settable properties.
 */
namespace CallaLio.Models
{
    /// <summary>
    /// One bonus of GetBonusList's reply.
    /// </summary>
    public class BonusDetails
    {
        public string BonusName { get; set; }
        public string BonusDescription { get; set; }
        public string BonusCode { get; set; }
        public double BonusChips { get; set; }
        /// <summary>
        /// Stays #303030 unless something assigns another colour string.
        /// </summary>
        public string BonusCodeBg { get; set; } = "#303030";
    }
}
