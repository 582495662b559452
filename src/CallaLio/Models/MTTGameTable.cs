/*
 * Holds one tournament row as settable properties. Amounts, counts and the start time are strings,
 * and the Is flags are booleans.
 */
namespace CallaLio.Models
{
    /// <summary>
    /// A poker tournament (MTT or sit-and-go) of the tourney lobby.
    /// </summary>
    public class MTTGameTable
    {
        public int TourID { get; set; }
        /// <summary>
        /// Independent of IsPassword: nothing here sets one from the other.
        /// </summary>
        public string Password { get; set; }
        public string TourName { get; set; }
        public string GameType { get; set; }
        /// <summary>
        /// Separate from GameType: nothing here derives one from the other.
        /// </summary>
        public string ShowGameType { get; set; }
        public string ColorCode { get; set; }
        public string HeaderImageURL { get; set; }
        public string Status { get; set; }
        public string WinningAmt { get; set; }
        public string BuyInPts { get; set; }
        public string Players { get; set; }
        public string StartAndTime { get; set; }
        public bool IsSTT { get; set; }
        public bool IsLateReg { get; set; }
        public bool IsPassword { get; set; }
        public bool IsTourbo { get; set; }
        public bool IsFast { get; set; }
        public bool IsReEntry { get; set; }
        public bool IsBounty { get; set; }
        public bool IsDoubleUp { get; set; }
        public string ReBuys { get; set; }
        public string AddOns { get; set; }
    }
}
