// The stand-in for the game's server (not a product): rummy and poker tournaments, their web API
// methods and lobby-socket registration commands.
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>A rummy tournament: its state and its joined players (user names).</summary>
    public class RummyTourney
    {
        public string TournamentId { get; set; }
        public string TournamentName { get; set; }
        public string TournamentDesc { get; set; }
        /// <summary>NotStart, RegStart, RegEnd, Scheduled, Run, Complete or Cancel.</summary>
        public string Status { get; set; }
        public double EntryFee { get; set; }
        public int MaxPlayer { get; set; }
        public double PrizeValue { get; set; }
        public int TotalWinners { get; set; }
        public string StartDateTime { get; set; }
        public string TableName { get; set; }
        public int TableId { get; set; }
        public string MoneyType { get; set; }
        public string BuyInType { get; set; }
        /// <summary>The chips each player starts at the tournament's table with.</summary>
        public double SeatChips { get; set; } = 1000;
        public List<string> Players { get; set; } = new List<string>();
        public List<JObject> Prizes { get; set; } = new List<JObject>();

        public bool IsOpen => Status == "RegStart";
        public bool IsFull => Players.Count >= MaxPlayer;
        public bool Joined(string userName) => Players.Any(p => string.Equals(p, userName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>A table of a poker tournament: its seated players (user name → chips).</summary>
    public class PokerTourneyTable
    {
        public int tableid { get; set; }
        public Dictionary<string, double> Seats { get; set; } = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>A poker tournament (MTT or sit-and-go): its registrations and tables.</summary>
    public class PokerTourney
    {
        public int TourID { get; set; }
        public string TourName { get; set; }
        /// <summary>TX or OH.</summary>
        public string GameType { get; set; }
        /// <summary>Registering, Running or Completed.</summary>
        public string Status { get; set; }
        public double BuyIn { get; set; }
        public double TourneyChips { get; set; }
        public bool IsSTT { get; set; }
        public string StartAndTime { get; set; }
        public string Password { get; set; } = "";
        public List<string> Registered { get; set; } = new List<string>();
        public List<PokerTourneyTable> Tables { get; set; } = new List<PokerTourneyTable>();
        public string BountyType { get; set; }
        public double BountyFee { get; set; }
        public double BountyPool { get; set; }
        public double BountyPlayer { get; set; }
        public string BountyDesc { get; set; }

        public bool IsRegistered(string userName) => Registered.Any(p => string.Equals(p, userName, StringComparison.OrdinalIgnoreCase));
        /// <summary>REGALWD: "Y" while registration is open and the player is not registered.</summary>
        public bool RegistrationAllowed(string userName) => Status == "Registering" && !IsRegistered(userName);
    }

    public partial class ServerState
    {
        public List<RummyTourney> RummyTourneys { get; } = new List<RummyTourney>();
        public List<PokerTourney> PokerTourneys { get; } = new List<PokerTourney>();
        /// <summary>Every BROADCASTINVITATION text, oldest first.</summary>
        public List<string> Invitations { get; } = new List<string>();

        /// <summary>Puts the tournaments back as tournaments.json seeds them.</summary>
        public void SeedTournaments()
        {
            var seed = JObject.Parse(ReadSeedFile("tournaments.json"));
            RummyTourneys.Clear();
            RummyTourneys.AddRange(seed["Rummy"].ToObject<List<RummyTourney>>());
            PokerTourneys.Clear();
            PokerTourneys.AddRange(seed["Poker"].ToObject<List<PokerTourney>>());
        }

        public RummyTourney FindRummyTourney(string id) => RummyTourneys.FirstOrDefault(t => t.TournamentId == id);
        public PokerTourney FindPokerTourney(string id) => PokerTourneys.FirstOrDefault(t => Convert.ToString(t.TourID) == id);
    }

    public partial class GameServer
    {
        void RegisterTournamentsHandlers()
        {
            State.SeedTournaments();
            Handlers["GetTourneyLobbyData"] = GetTourneyLobbyData;
            Handlers["GetRummyTourneyStats"] = request => RummyDetail(request, t => new[]
            {
                new { ColumnName = "Tournament", ColumnData = t.TournamentName },
                new { ColumnName = "Entry Fee", ColumnData = Money(t.EntryFee) },
                new { ColumnName = "Prize", ColumnData = Money(t.PrizeValue) },
                new { ColumnName = "Players", ColumnData = t.Players.Count + " / " + t.MaxPlayer },
                new { ColumnName = "Start", ColumnData = t.StartDateTime },
            });
            Handlers["GetRummyTourneyStructure"] = request => RummyDetail(request, t =>
            {
                // Each round keeps half of its players, down to the winners.
                var rounds = new List<object>();
                int players = t.MaxPlayer;
                for (int round = 1; players > t.TotalWinners && round <= 10; round++)
                {
                    int qualifier = Math.Max(t.TotalWinners, players / 2);
                    rounds.Add(new { Round = round.ToString(), Duration = "30 min", Players = players.ToString(), Qualifier = qualifier.ToString() });
                    players = qualifier;
                }
                return rounds.ToArray();
            });
            Handlers["GetRummyTourneyJoinPlayerList"] = request => RummyDetail(request, t =>
                t.Players.Select((name, i) => new { Position = (i + 1).ToString(), PlayerName = name, Status = t.Status == "Run" ? "Playing" : "Joined" }).ToArray());
            Handlers["GetTourneyPrizeList"] = request => RummyDetail(request, t =>
                t.Prizes.Select(p => new { Rank = (string)p["Rank"], PrizeValue = (string)p["PrizeValue"], InRound = (string)p["InRound"], NickName = (string)p["NickName"] ?? "" }).ToArray());
            Handlers["GetAllMTTTables"] = GetAllMTTTables;
            Handlers["GetTourneyTables"] = GetTourneyTables;
            Handlers["GetRegAllowedStatus"] = GetRegAllowedStatus;
            Handlers["GetTourneyPlayers"] = GetTourneyPlayers;
            LobbyHandlers["REGISTERPLAYERRUMMY"] = RegisterPlayerRummy;
            LobbyHandlers["UNREGISTERPLAYERRUMMY"] = UnregisterPlayerRummy;
            LobbyHandlers["REGISTERPLAYER"] = RegisterPlayer;
            LobbyHandlers["UNREGISTERPLAYER"] = UnregisterPlayer;
            LobbyHandlers["BROADCASTINVITATION"] = BroadcastInvitation;
        }

        static string Money(double value) => value.ToString("0.00", CultureInfo.InvariantCulture);

        object RummyDetail(JObject request, Func<RummyTourney, object> rows)
        {
            var tourney = State.FindRummyTourney((string)request["TourId"]);
            return tourney == null ? Array.Empty<object>() : rows(tourney);
        }

        /// <summary>{TourneyType A/F/C, SkinID, NickName} → the rummy tournaments, each with Joined for NickName.</summary>
        object GetTourneyLobbyData(JObject request)
        {
            string type = (string)request["TourneyType"] ?? "A";
            string nick = (string)request["NickName"];
            return State.RummyTourneys
                .Where(t => type == "F" ? t.EntryFee == 0 : type == "C" ? t.EntryFee > 0 : true)
                .Select(t => new
                {
                    t.TournamentId,
                    t.TournamentName,
                    t.TournamentDesc,
                    Joined = t.Joined(nick) ? "1" : "0",
                    Status = t.IsOpen && t.IsFull ? "SeatFull" : t.Status,
                    EntryFee = Money(t.EntryFee),
                    t.BuyInType,
                    t.TableName,
                    TableId = t.TableId.ToString(),
                    t.MoneyType,
                    PrizeValue = Money(t.PrizeValue),
                    PlayerCount = t.Players.Count.ToString(),
                    MaxPlayer = t.MaxPlayer.ToString(),
                    TotalWinners = t.TotalWinners.ToString(),
                    t.StartDateTime,
                })
                .ToList();
        }

        Player PlayerOf(JObject request)
        {
            long.TryParse((string)request["UserId"], out long userId);
            return State.FindPlayer(userId);
        }

        /// <summary>{UserId, GameType TX/OH/AT} → {MTTGameTables}.</summary>
        object GetAllMTTTables(JObject request)
        {
            string gameType = (string)request["GameType"] ?? "AT";
            var player = PlayerOf(request);
            Write("GetAllMTTTables " + gameType);
            return new
            {
                MTTGameTables = State.PokerTourneys
                    .Where(t => gameType == "AT" || t.GameType == gameType)
                    .Select(t => new
                    {
                        t.TourID,
                        t.Password,
                        t.TourName,
                        t.GameType,
                        ShowGameType = t.GameType == "OH" ? "Omaha" : "Holdem",
                        t.Status,
                        WinningAmt = Money(Math.Max(t.BuyIn, 1) * Math.Max(t.Registered.Count, 1)),
                        BuyInPts = Money(t.BuyIn),
                        Players = t.Registered.Count.ToString(),
                        t.StartAndTime,
                        t.IsSTT,
                        IsPassword = !string.IsNullOrEmpty(t.Password),
                        IsBounty = !string.IsNullOrEmpty(t.BountyType),
                        IsRegistered = player != null && t.IsRegistered(player.UserName),
                    })
                    .ToList()
            };
        }

        /// <summary>{TourId, UserId} → the tournament's tables, IsPlayerSeated where UserId sits.</summary>
        object GetTourneyTables(JObject request)
        {
            var tourney = State.FindPokerTourney((string)request["TourId"]);
            var player = PlayerOf(request);
            if (tourney == null)
                return Array.Empty<object>();
            return tourney.Tables.Select(table => new
            {
                Tournamentid = tourney.TourID,
                table.tableid,
                TableID = tourney.TourID + "-" + table.tableid,
                TableName = tourney.TourName + " " + table.tableid,
                IsPlayerSeated = player != null && table.Seats.ContainsKey(player.UserName),
                Cnt = table.Seats.Count,
                TTChips = table.Seats.Values.Sum().ToString(CultureInfo.InvariantCulture),
                CurrentLevel = "Level 1",
                tourney.GameType,
            }).ToList();
        }

        /// <summary>{TourId, UserId} → REGALWD, MinLimit (the buy-in) and the bounty values.</summary>
        object GetRegAllowedStatus(JObject request)
        {
            var tourney = State.FindPokerTourney((string)request["TourId"]);
            var player = PlayerOf(request);
            Write("GetRegAllowedStatus " + (string)request["TourId"] + " " + player?.UserName);
            if (tourney == null || player == null)
                return new { REGALWD = "N", MinLimit = "0" };
            return new
            {
                REGALWD = tourney.RegistrationAllowed(player.UserName) ? "Y" : "N",
                MinLimit = Money(tourney.BuyIn),
                TourneyChips = tourney.TourneyChips.ToString(CultureInfo.InvariantCulture),
                VipPoints = "0",
                tourney.BountyType,
                BountyFee = Money(tourney.BountyFee),
                BountyPool = Money(tourney.BountyPool),
                BountyPlayer = Money(tourney.BountyPlayer),
                tourney.BountyDesc,
            };
        }

        /// <summary>{TourId} → the seated players, most chips first.</summary>
        object GetTourneyPlayers(JObject request)
        {
            var tourney = State.FindPokerTourney((string)request["TourId"]);
            if (tourney == null)
                return Array.Empty<object>();
            return tourney.Tables
                .SelectMany(table => table.Seats.Select(seat => (table.tableid, Name: seat.Key, Chips: seat.Value)))
                .OrderByDescending(s => s.Chips)
                .Select((s, i) => new
                {
                    Sr = (i + 1).ToString(),
                    Players = s.Name,
                    s.Chips,
                    TicketPayout = s.Chips == 0 ? "0" : "-",
                    ShowTableId = s.tableid.ToString(),
                    IsBounty = !string.IsNullOrEmpty(tourney.BountyType),
                    Bounty = Money(tourney.BountyPlayer),
                })
                .ToList();
        }

        // REGISTERPLAYERRUMMY\t{TourID}\t{SkinID}\t{UserEmail}\t\tCash\t{EntryFee}\t{IP}\t123456789\tJoin
        void RegisterPlayerRummy(LobbyConnection connection, string[] fields)
        {
            var player = connection.Player;
            var tourney = State.FindRummyTourney(fields.ElementAtOrDefault(1));
            string refusal = player == null ? "no player" : tourney == null ? "unknown tournament"
                : !tourney.IsOpen ? "registration is not open" : tourney.Joined(player.UserName) ? "already joined"
                : tourney.IsFull ? "seats full" : player.PlayerChip < tourney.EntryFee ? "balance too low" : null;
            if (refusal != null)
            {
                Write("lobby REGISTERPLAYERRUMMY " + fields.ElementAtOrDefault(1) + " " + connection.UserName + " refused: " + refusal);
                return;
            }
            player.PlayerChip -= tourney.EntryFee;
            tourney.Players.Add(player.UserName);
            Write("lobby REGISTERPLAYERRUMMY " + tourney.TournamentId + " " + player.UserName + " joined, fee " + Money(tourney.EntryFee));
        }

        // UNREGISTERPLAYERRUMMY\t{TourID}\t{SkinID}\t{UserEmail}\t\tCash\t{EntryFee}\t{IP}\t123456789\tWithdraw
        void UnregisterPlayerRummy(LobbyConnection connection, string[] fields)
        {
            var player = connection.Player;
            var tourney = State.FindRummyTourney(fields.ElementAtOrDefault(1));
            if (player == null || tourney == null || !tourney.Joined(player.UserName) || tourney.Status == "Run" || tourney.Status == "Complete")
            {
                Write("lobby UNREGISTERPLAYERRUMMY " + fields.ElementAtOrDefault(1) + " " + connection.UserName + " refused");
                return;
            }
            tourney.Players.RemoveAll(p => string.Equals(p, player.UserName, StringComparison.OrdinalIgnoreCase));
            player.PlayerChip += tourney.EntryFee;
            Write("lobby UNREGISTERPLAYERRUMMY " + tourney.TournamentId + " " + player.UserName + " left, refund " + Money(tourney.EntryFee));
        }

        // REGISTERPLAYER\t{TourID}\t{UserEmail}\tFREEROLLTICKET\tR\tOS-AM-AN-TR-PC\t{O|RM}
        void RegisterPlayer(LobbyConnection connection, string[] fields)
        {
            var player = connection.Player;
            var tourney = State.FindPokerTourney(fields.ElementAtOrDefault(1));
            bool paid = fields.ElementAtOrDefault(6) == "RM";
            double fee = paid ? tourney?.BuyIn ?? 0 : 0;
            if (player == null || tourney == null || !tourney.RegistrationAllowed(player.UserName) || (!paid && tourney.BuyIn > 0) || player.PlayerChip < fee)
            {
                Write("lobby REGISTERPLAYER " + fields.ElementAtOrDefault(1) + " " + connection.UserName + " refused");
                return;
            }
            player.PlayerChip -= fee;
            tourney.Registered.Add(player.UserName);
            Write("lobby REGISTERPLAYER " + tourney.TourID + " " + player.UserName + " registered, buy-in " + Money(fee));
        }

        // UNREGISTERPLAYER\t{TourID}\tM
        void UnregisterPlayer(LobbyConnection connection, string[] fields)
        {
            var player = connection.Player;
            var tourney = State.FindPokerTourney(fields.ElementAtOrDefault(1));
            if (player == null || tourney == null || !tourney.IsRegistered(player.UserName) || tourney.Status != "Registering")
            {
                Write("lobby UNREGISTERPLAYER " + fields.ElementAtOrDefault(1) + " " + connection.UserName + " refused");
                return;
            }
            tourney.Registered.RemoveAll(p => string.Equals(p, player.UserName, StringComparison.OrdinalIgnoreCase));
            player.PlayerChip += tourney.BuyIn;
            Write("lobby UNREGISTERPLAYER " + tourney.TourID + " " + player.UserName + " unregistered, refund " + Money(tourney.BuyIn));
        }

        // BROADCASTINVITATION\t{SkinID}\t{text}: relayed to the skin's other players as an admin message.
        void BroadcastInvitation(LobbyConnection connection, string[] fields)
        {
            string skin = fields.ElementAtOrDefault(1);
            string text = fields.ElementAtOrDefault(2) ?? "";
            State.Invitations.Add(text);
            Write("lobby BROADCASTINVITATION " + skin + " " + text);
            foreach (var client in LobbyClients.Where(c => c != connection && c.SkinId == skin))
                client.Send("ADMINMESSAGE\t" + text);
        }
    }
}
