// The stand-in for the game's server (not a product): what the table's popups change.
namespace GameServer
{
    /// <summary>A player's counts shown on the table's profile popups.</summary>
    public class TableProfileCounts
    {
        public string TotalHands { get; set; } = "0";
        public string TotalGames { get; set; } = "0";
        public double VPIP { get; set; }
        public string Winner { get; set; } = "0";
        public string Fish { get; set; } = "0";
    }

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

    /// <summary>A seated player: the chips on the table.</summary>
    public class PopupSeat
    {
        public string Email { get; set; }
        public double Credit { get; set; }
    }

    /// <summary>A player who asked the host to let them buy in.</summary>
    public class AuthorisedRequest
    {
        public long UserId { get; set; }
        public string NickName { get; set; }
        public int SeatNo { get; set; }
        public double MinLimit { get; set; }
    }

    /// <summary>
    /// A rummy table as the popups' commands see it: seats, reservations, the host's settings and
    /// the queue of buy-in requests waiting for the host.
    /// </summary>
    public class PopupTable
    {
        public long TableId { get; set; }
        public long GameID { get; set; }
        public double Minlimit { get; set; }
        public double Maxlimit { get; set; }
        public bool IsAuthorisedBuyIn { get; set; }
        public bool IsAutoExtension { get; set; }
        public Dictionary<int, PopupSeat> Seats { get; } = new Dictionary<int, PopupSeat>();
        /// <summary>Reserved seats: seat → the player's e-mail (user name).</summary>
        public Dictionary<int, string> Reserved { get; } = new Dictionary<int, string>();
        public List<AuthorisedRequest> HostQueue { get; } = new List<AuthorisedRequest>();
        /// <summary>Commands that only get recorded (EMOJI, REBUYOK, ICMACCEPT, ...), as received.</summary>
        public List<string> Recorded { get; } = new List<string>();

        public int SeatOf(string email) => Seats.FirstOrDefault(s => string.Equals(s.Value.Email, email, StringComparison.OrdinalIgnoreCase)).Key;
    }

    public partial class ServerState
    {
        public Dictionary<long, TableProfileCounts> ProfileCounts => Get<Dictionary<long, TableProfileCounts>>("ProfileCounts");
        public List<Complaint> Complaints => Get<List<Complaint>>("Complaints");
        /// <summary>A player's picture: the avatar name chosen, or "upload:{bytes}" for a photo.</summary>
        public Dictionary<long, string> ProfileImages => Get<Dictionary<long, string>>("ProfileImages");
        /// <summary>The rummy tables by id, as the popups' commands see them.</summary>
        public Dictionary<long, PopupTable> PopupTables => Get<Dictionary<long, PopupTable>>("PopupTables");

        /// <summary>The table with this id, added on first use (the table socket's tables are known by id).</summary>
        public PopupTable PopupTable(long tableId, long gameId = 0, double minlimit = 0, double maxlimit = 0)
        {
            if (!PopupTables.TryGetValue(tableId, out var table))
                PopupTables[tableId] = table = new PopupTable { TableId = tableId, GameID = gameId, Minlimit = minlimit, Maxlimit = maxlimit };
            return table;
        }
    }
}
