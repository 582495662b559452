// The stand-in for the game's server (not a product): web API methods of the poker table's popups:
// finished hands (hand history, replayer picker) and the hand rankings, from pokerhands.json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>A finished poker hand as the server keeps it. Its date is DaysAgo days before today, at Time.</summary>
    public class PokerHand
    {
        public int HandId { get; set; }
        public int GameId { get; set; }
        public int TournamentId { get; set; }
        /// <summary>TX, OH, HILO, 5CARD, 6CARD or 7CARD, as the lobby codes them.</summary>
        public string GameType { get; set; }
        public string Blinds { get; set; }
        public int DaysAgo { get; set; }
        public string Time { get; set; }
        public double PotValue { get; set; }
        public long WinnerId { get; set; }
        public string WinnerName { get; set; }
        public string WinnerCards { get; set; }
        public List<long> Players { get; set; }
        public List<JObject> Steps { get; set; }

        public DateTime Date => DateTime.Today.AddDays(-DaysAgo).Add(TimeSpan.Parse(Time));
    }

    public class PokerData
    {
        public List<JObject> Rankings { get; set; }
        public List<PokerHand> Hands { get; set; }
    }

    public partial class GameServer
    {
        PokerData Poker => State.Get<PokerData>("poker.hands");

        void RegisterPokerHandlers()
        {
            State.Data["poker.hands"] = JsonConvert.DeserializeObject<PokerData>(ServerState.ReadSeedFile("pokerhands.json"));
            Handlers["GetHandDetailsData"] = body => HandDetails(body, false);
            Handlers["GetTourneyHandDetailsData"] = body => HandDetails(body, true);
            Handlers["GetHandRankingsList"] = body => Poker.Rankings;
            Handlers["GetVisualizerHands"] = VisualizerHands;
        }

        /// <summary>{HandId, GameId[, TournamentId]} → {ObjGamestatus: [steps]} of that cash (or
        /// tournament) hand, each step with its TransDate; an unknown hand has no steps.</summary>
        object HandDetails(JObject body, bool tourney)
        {
            int handId = (int?)body["HandId"] ?? 0, gameId = (int?)body["GameId"] ?? 0, tournamentId = (int?)body["TournamentId"] ?? 0;
            var hand = Poker.Hands.FirstOrDefault(h => h.HandId == handId && h.GameId == gameId
                && (tourney ? h.TournamentId != 0 && h.TournamentId == tournamentId : h.TournamentId == 0));
            Write((tourney ? "GetTourneyHandDetailsData " : "GetHandDetailsData ") + handId + (hand == null ? " unknown" : " ok"));
            var steps = new JArray();
            if (hand != null)
                foreach (var step in hand.Steps)
                {
                    var copy = (JObject)step.DeepClone();
                    copy["TransDate"] = hand.Date.AddMinutes((int)step["Minute"]).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");
                    copy.Remove("Minute");
                    steps.Add(copy);
                }
            return new JObject { ["ObjGamestatus"] = steps };
        }

        /// <summary>{UserId, FromDate, ToDate (yyyy-MM-dd), GameType (AT = any), HandType (WON, LOST, ALL)}
        /// → the player's cash hands in that range, newest first.</summary>
        object VisualizerHands(JObject body)
        {
            long userId = (long?)body["UserId"] ?? 0;
            DateTime from = DateTime.Parse((string)body["FromDate"]).Date, to = DateTime.Parse((string)body["ToDate"]).Date;
            string gameType = (string)body["GameType"] ?? "AT", handType = ((string)body["HandType"] ?? "ALL").ToUpperInvariant();
            var rows = Poker.Hands
                .Where(h => h.TournamentId == 0 && h.Players.Contains(userId) && h.Date.Date >= from && h.Date.Date <= to)
                .Where(h => gameType == "AT" || h.GameType == gameType)
                .Where(h => handType == "WON" ? h.WinnerId == userId : handType == "LOST" ? h.WinnerId != userId : true)
                .OrderByDescending(h => h.Date)
                .Select(h => new { HandID = h.HandId, GameID = h.GameId, h.Blinds, h.WinnerName, h.PotValue, h.WinnerCards })
                .ToList();
            Write("GetVisualizerHands " + userId + " " + handType + " " + rows.Count);
            return rows;
        }
    }
}
