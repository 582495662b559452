/*
 * Carries a new player's registration request: the skin, name, login, contact details and optional
 * promo code. Description, Source and IP are sent as they are given.
 */
namespace CallaLio.Models
{
    /// <summary>
    /// The RegisterPlayer (and RegisterPlayerIPhone) request.
    /// </summary>
    public class PlayerDetails
    {
        public int SkinId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        public string UserMobileNumber { get; set; }
        public string UserEmailId { get; set; }
        public string Description { get; set; }
        public string Source { get; set; }
        public string IP { get; set; }
        public string PromoCode { get; set; }
    }
}
