namespace CallaLio.Models
{
    /// <summary>
    /// A request that names only the skin and the player.
    /// </summary>
    public class SkinRequest
    {
        public int SkinId { get; set; }
        public long UserId { get; set; }
        public string NickName { get; set; }
    }
}
