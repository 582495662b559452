/*
 * Holds the profile reply: the login name, the contact details, and two chip balances, PlayerChip
 * and PlayerPlayChip, both as doubles.
 */
namespace CallaLio.Models
{
    /// <summary>
    /// GetProfile's reply.
    /// </summary>
    public class ProfileDetails
    {
        public string UserName { get; set; }
        public string UserEmail { get; set; }
        public string MobileNo { get; set; }
        public double PlayerChip { get; set; }
        public double PlayerPlayChip { get; set; }
    }
}
