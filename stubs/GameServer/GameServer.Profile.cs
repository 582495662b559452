// The stand-in for the game's server (not a product): web API methods of the menu and profile
// screens (feedback, profile, career statistics, bonuses, logout).
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>A feedback message as the server keeps it.</summary>
    public class Feedback
    {
        public long UserId { get; set; }
        public string FeedbackTypeDetail { get; set; }
        public string Message { get; set; }
        public DateTime FeedbackDate { get; set; }
    }

    /// <summary>One career session, with the hands that count for each figure.</summary>
    public class CareerSession
    {
        public long UserId { get; set; }
        public string GameKey { get; set; }
        public DateTime StartDate { get; set; }
        public string Sessionid { get; set; }
        public int HandsCount { get; set; }
        public double Balance { get; set; }
        public int VPIPHands { get; set; }
        public int PFRHands { get; set; }
        public int WTSDHands { get; set; }
        public int ThreeBetHands { get; set; }
        public int CBetHands { get; set; }
    }

    public class Bonus
    {
        public int SkinID { get; set; }
        public string BonusName { get; set; }
        public string BonusDescription { get; set; }
        public string BonusCode { get; set; }
        public double BonusChips { get; set; }
        public DateTime ExpiryDate { get; set; }
    }

    /// <summary>The seed file profile.json: career sessions and bonuses.</summary>
    public class ProfileSeed
    {
        public List<CareerSession> Career { get; set; } = new List<CareerSession>();
        public List<Bonus> Bonuses { get; set; } = new List<Bonus>();
    }

    public partial class ServerState
    {
        public List<Feedback> Feedbacks { get; } = new List<Feedback>();
        ProfileSeed profileSeed;
        public ProfileSeed ProfileData => profileSeed ??= JsonConvert.DeserializeObject<ProfileSeed>(ReadSeedFile("profile.json"));
        /// <summary>The players who logged out, by UserId, in order.</summary>
        public List<long> Logouts { get; } = new List<long>();
    }

    public partial class GameServer
    {
        void RegisterProfileHandlers()
        {
            Handlers["SendFeedBack"] = SendFeedBack;
            Handlers["GetFeedBackList"] = GetFeedBackList;
            Handlers["GetProfile"] = GetProfile;
            Handlers["GetCareerStatistics"] = GetCareerStatistics;
            Handlers["GetBonusList"] = GetBonusList;
            Handlers["Logout"] = Logout;
        }

        Player RequestPlayer(JObject request) => State.FindPlayer((long?)request["UserId"] ?? 0);

        /// <summary>{UserId, FeedbackTypeDetail, Message} → "1", kept; "0" for a blank message or an unknown player.</summary>
        object SendFeedBack(JObject request)
        {
            var player = RequestPlayer(request);
            string message = ((string)request["Message"])?.Trim();
            if (player == null || string.IsNullOrEmpty(message))
            {
                Write("SendFeedBack refused");
                return "0";
            }
            State.Feedbacks.Add(new Feedback { UserId = player.UserId, FeedbackTypeDetail = (string)request["FeedbackTypeDetail"], Message = message, FeedbackDate = DateTime.UtcNow });
            Write("SendFeedBack " + player.UserName + ": " + message);
            return "1";
        }

        /// <summary>{UserId} → {ObjFeedBackList: [...]}, the player's own, newest first.</summary>
        object GetFeedBackList(JObject request)
        {
            long userId = (long?)request["UserId"] ?? 0;
            var list = State.Feedbacks.Where(f => f.UserId == userId).OrderByDescending(f => f.FeedbackDate)
                .Select(f => new { f.FeedbackTypeDetail, f.Message, FeedbackDate = f.FeedbackDate.ToString("o", CultureInfo.InvariantCulture) }).ToList();
            return new { ObjFeedBackList = list };
        }

        /// <summary>{UserId} → the player's details and current balances; "0" if unknown.</summary>
        object GetProfile(JObject request)
        {
            var player = RequestPlayer(request);
            if (player == null)
                return "0";
            return new { UserName = player.UserName, UserEmail = player.Email, MobileNo = player.Mobile, player.PlayerChip, player.PlayerPlayChip };
        }

        /// <summary>{UserId, GameKey} → the figures over the player's sessions of that key and the
        /// sessions, newest first. A figure is round(100 × its hands / all hands), 0 without hands.</summary>
        object GetCareerStatistics(JObject request)
        {
            long userId = (long?)request["UserId"] ?? 0;
            string key = (string)request["GameKey"];
            var rows = State.ProfileData.Career.Where(c => c.UserId == userId && c.GameKey == key).OrderByDescending(c => c.StartDate).ToList();
            int hands = rows.Sum(r => r.HandsCount);
            int Figure(Func<CareerSession, int> part) => hands == 0 ? 0 : (int)Math.Round(100.0 * rows.Sum(part) / hands, MidpointRounding.AwayFromZero);
            return new
            {
                VPIP = Figure(r => r.VPIPHands),
                PFR = Figure(r => r.PFRHands),
                WTSD = Figure(r => r.WTSDHands),
                ThreeBet = Figure(r => r.ThreeBetHands),
                CBet = Figure(r => r.CBetHands),
                Records = rows.Select(r => new { StartDate = r.StartDate.ToString("o", CultureInfo.InvariantCulture), r.Sessionid, r.HandsCount, r.Balance }).ToList(),
            };
        }

        /// <summary>{UserId, SkinID} → the skin's bonuses that have not expired.</summary>
        object GetBonusList(JObject request)
        {
            int skin = (int?)request["SkinID"] ?? 0;
            return State.ProfileData.Bonuses.Where(b => b.SkinID == skin && b.ExpiryDate > DateTime.UtcNow)
                .Select(b => new { b.BonusName, b.BonusDescription, b.BonusCode, b.BonusChips }).ToList();
        }

        /// <summary>{UserId} → "1": the player is logged out and the lobby socket dropped; "0" if
        /// the player has no lobby connection (not logged in).</summary>
        object Logout(JObject request)
        {
            var player = RequestPlayer(request);
            var connections = LobbyClients.Where(c => player != null && c.Player == player).ToList();
            if (connections.Count == 0)
            {
                Write("Logout refused: not logged in");
                return "0";
            }
            foreach (var connection in connections)
                connection.Close();
            State.Logouts.Add(player.UserId);
            Write("Logout " + player.UserName);
            return "1";
        }
    }
}
