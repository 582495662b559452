namespace CallaLio.Models
{
    /// <summary>A player waiting for the host to let them buy in.</summary>
    public class AuthorisedPlayerListDetails
    {
        public string UserId { get; set; }
        public string NickName { get; set; }
        public string ProfileImageURL { get; set; }
        public string MinLimit { get; set; }
    }
}
