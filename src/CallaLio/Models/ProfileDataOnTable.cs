namespace CallaLio.Models
{
    /// <summary>The reply of GetProfileDataOnTable: a player's counts.</summary>
    public class ProfileDataOnTable
    {
        public string TotalHands { get; set; }
        public string TotalGames { get; set; }
        public double VPIP { get; set; }
        public string Winner { get; set; }
        public string Fish { get; set; }
    }
}
