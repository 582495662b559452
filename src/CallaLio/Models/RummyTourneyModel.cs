namespace CallaLio.Models
{
    /// <summary>
    /// The request of GetTourneyLobbyData: the tourney type (A all, F free, C cash), the skin and the player.
    /// </summary>
    public class RummyTourneyModel
    {
        public string TourneyType { get; set; }
        public int SkinID { get; set; }
        public string NickName { get; set; }
    }
}
