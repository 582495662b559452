// The stand-in for the game's server (not a product): what the table's popups change.
namespace GameServer
{
    /// <summary>A player's report about another player.</summary>
    public class Complaint
    {
        public long UserId { get; set; }
        public long ReportedBy { get; set; }
        public bool IsAbuseLang { get; set; }
        public bool IsCheating { get; set; }
        public bool IsDumping { get; set; }
        public string ComplaintText { get; set; }
    }

    /// <summary>A player who asked the host to let them buy in.</summary>
    public class AuthorisedRequest
    {
        public long UserId { get; set; }
        public string NickName { get; set; }
        public int SeatNo { get; set; }
        public double MinLimit { get; set; }
    }

    public partial class ServerState
    {
        public List<Complaint> Complaints => Get<List<Complaint>>("Complaints");
        /// <summary>A player's picture: the avatar name chosen, or "upload:{bytes}" for a photo.</summary>
        public Dictionary<long, string> ProfileImages => Get<Dictionary<long, string>>("ProfileImages");
    }
}
