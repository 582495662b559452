namespace CallaLio.Models
{
    /// <summary>
    /// The request of the poker tournament web calls: a tournament, the player and the game type.
    /// </summary>
    public class TourneyLobbyFilter
    {
        public string TourId { get; set; }
        public long UserId { get; set; }
        public string GameType { get; set; }
    }
}
