namespace CallaLio.Models
{
    /// <summary>
    /// A web request that names only the player (GetProfile, GetFeedBackList, Logout); the
    /// optional keys go only to the methods that read them.
    /// </summary>
    public class UserRequest
    {
        public long UserId { get; set; }
        public int SkinID { get; set; }
        public string GameKey { get; set; }
    }
}
