// The stand-in for the game's server (not a product): the game lobby's web API (ring tables,
// rummy stakes and seats, active tables, rewards).
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>A poker ring table of the lobby, with its seat count.</summary>
    public class RingTable
    {
        public string tableid { get; set; }
        public string TableName { get; set; }
        public string GameID { get; set; }
        public string ColorCode { get; set; }
        public double Blinds { get; set; }
        public double Max_Limit { get; set; }
        public int Maxplayers { get; set; }
        public int AvlPlayers { get; set; }
        public bool IsPassword { get; set; }
        public string Password { get; set; }
        public bool IsGPSEnable { get; set; }
        public bool IS_VERIFY_POP { get; set; }
    }

    /// <summary>One stake of a rummy game and money type.</summary>
    public class RummyStake
    {
        public string GameID { get; set; }
        public string MoneyType { get; set; }
        public double Points { get; set; }
        public double Fees { get; set; }
    }

    /// <summary>A rummy table handed out by GetCreateRummyTable, with the players seated there.</summary>
    public class LobbyRummyTable
    {
        public int TableID { get; set; }
        public string TableName { get; set; }
        public string GameID { get; set; }
        public string MoneyType { get; set; }
        public int MaxPlayers { get; set; }
        public int PoolType { get; set; }
        public double PointValue { get; set; }
        public double EntryFee { get; set; }
        public List<long> Seated { get; } = new List<long>();
    }

    public class RewardSeed
    {
        public string Title { get; set; }
        public string Page { get; set; }
        public int Version { get; set; }
    }

    /// <summary>The lobby's state: seeded from lobby.json on first use, then kept in memory.</summary>
    public class LobbyState
    {
        public List<RingTable> RingTables { get; set; } = new List<RingTable>();
        public List<RummyStake> RummyStakes { get; set; } = new List<RummyStake>();
        public RewardSeed Reward { get; set; }
        /// <summary>Players whose level asks for the seat check at verify tables.</summary>
        public List<string> LevelHigherFromRequired { get; set; } = new List<string>();
        public List<LobbyRummyTable> RummyTables { get; } = new List<LobbyRummyTable>();

        public LobbyState()
        {
            JsonConvert.PopulateObject(ServerState.ReadSeedFile("lobby.json"), this);
        }
    }

    public partial class GameServer
    {
        public LobbyState Lobby => State.Get<LobbyState>("lobby");

        void RegisterLobbyHandlers()
        {
            Handlers["GetLobbyTables"] = GetLobbyTables;
            Handlers["GetTablesGamePlayCheck"] = GetTablesGamePlayCheck;
            Handlers["GetRummyPointsValues"] = GetRummyPointsValues;
            Handlers["GetCreateRummyTable"] = GetCreateRummyTable;
            Handlers["GetActiveTables"] = body => ActiveTiles((long)body["UserId"]);
            Handlers["GetActiveTablesCount"] = body => ActiveTiles((long)body["UserId"]).Count;
            Handlers["GetRewardDetails"] = body =>
            {
                Write("GetRewardDetails " + (string)body["NickName"]);
                return new { Lobby.Reward.Title, PageLink = BaseUrl + Lobby.Reward.Page, Lobby.Reward.Version };
            };
        }

        /// <summary>{UserId, GameType, HideFullTbl, HideEmptyTbl} → {RingGameTables: [...]}, or null when none match.</summary>
        object GetLobbyTables(JObject body)
        {
            string gameType = (string)body["GameType"] ?? "AT";
            bool hideFull = (bool?)body["HideFullTbl"] ?? false, hideEmpty = (bool?)body["HideEmptyTbl"] ?? false;
            var rows = Lobby.RingTables
                .Where(t => gameType == "AT" || t.GameID == gameType)
                .Where(t => !(hideFull && t.AvlPlayers >= t.Maxplayers) && !(hideEmpty && t.AvlPlayers == 0))
                .Select(t => new
                {
                    t.tableid, t.TableName, t.GameID, t.ColorCode, t.Blinds, t.Max_Limit, t.Maxplayers, t.AvlPlayers,
                    MinMax = (t.Max_Limit / 10).ToString(CultureInfo.InvariantCulture) + "/" + t.Max_Limit.ToString(CultureInfo.InvariantCulture),
                    TotalPlayers = t.AvlPlayers + "/" + t.Maxplayers,
                    WaitingPlrs = 0,
                    t.IsPassword, t.Password, t.IsGPSEnable, t.IS_VERIFY_POP
                }).ToList();
            Write("GetLobbyTables " + gameType + " → " + rows.Count);
            return rows.Count == 0 ? null : new { RingGameTables = rows };
        }

        /// <summary>{UserId, tableid} → {table_user_count}: the player's seats at other tables.</summary>
        object GetTablesGamePlayCheck(JObject body)
        {
            long userId = (long)body["UserId"];
            string tableId = (string)body["tableid"];
            int count = Lobby.RummyTables.Count(t => t.Seated.Contains(userId) && t.TableID.ToString(CultureInfo.InvariantCulture) != tableId);
            return new { table_user_count = count };
        }

        /// <summary>{GameID, MoneyType} → [{Points, Fees}].</summary>
        object GetRummyPointsValues(JObject body)
        {
            string gameId = (string)body["GameID"], moneyType = (string)body["MoneyType"];
            Write("GetRummyPointsValues " + gameId + " " + moneyType);
            return Lobby.RummyStakes.Where(s => s.GameID == gameId && s.MoneyType == moneyType).Select(s => new { s.Points, s.Fees }).ToList();
        }

        /// <summary>
        /// {UserId, GameID, MoneyType, MaxPlayer, PoolType, PointValue, EntryFee} → a seat at a free
        /// matching table (or a new one), or "Not enough balance." when the chips of that money
        /// type are below the entry fee.
        /// </summary>
        object GetCreateRummyTable(JObject body)
        {
            var player = State.FindPlayer((long)body["UserId"]);
            if (player == null)
                return "Unknown player.";
            string gameId = (string)body["GameID"], moneyType = (string)body["MoneyType"];
            int maxPlayers = (int?)body["MaxPlayer"] ?? 2, poolType = (int?)body["PoolType"] ?? 0;
            double pointValue = (double?)body["PointValue"] ?? 0, entryFee = (double?)body["EntryFee"] ?? 0;
            double chips = moneyType == "P" ? player.PlayerPlayChip : player.PlayerChip;
            if (chips < entryFee)
            {
                Write("GetCreateRummyTable " + player.UserName + " refused: " + chips + " < " + entryFee);
                return "Not enough balance.";
            }
            var matching = Lobby.RummyTables.Where(t => t.GameID == gameId && t.MoneyType == moneyType && t.MaxPlayers == maxPlayers
                && (gameId != "16" || t.PoolType == poolType) && t.PointValue == pointValue);
            var table = matching.FirstOrDefault(t => t.Seated.Contains(player.UserId))
                ?? matching.FirstOrDefault(t => t.Seated.Count < t.MaxPlayers);
            if (table == null)
            {
                table = new LobbyRummyTable
                {
                    TableID = Lobby.RummyTables.Count == 0 ? 101 : Lobby.RummyTables.Max(t => t.TableID) + 1,
                    GameID = gameId, MoneyType = moneyType, MaxPlayers = maxPlayers, PoolType = poolType,
                    PointValue = pointValue, EntryFee = entryFee
                };
                table.TableName = (gameId == "12" ? "Points" : gameId == "15" ? "Deals" : "Pool " + poolType) + " " + table.TableID;
                Lobby.RummyTables.Add(table);
                // The table socket plays it with the lobby's stake.
                GetRummyTable(table.TableID, maxPlayers, entryFee, entryFee, pointValue, moneyType).GameID = gameId;
            }
            if (!table.Seated.Contains(player.UserId))
                table.Seated.Add(player.UserId);
            Write("GetCreateRummyTable " + player.UserName + " → table " + table.TableID);
            return new
            {
                table.TableID, table.TableName, table.GameID, table.MaxPlayers, table.MoneyType,
                Minlimit = table.EntryFee, Maxlimit = table.EntryFee, table.PointValue,
                GameIP = Host, GamePort = RummyPort
            };
        }

        /// <summary>The player's rummy seats as active-table tiles.</summary>
        List<object> ActiveTiles(long userId)
        {
            return Lobby.RummyTables.Where(t => t.Seated.Contains(userId)).Select(t => (object)new
            {
                IsTable = true,
                tableid = t.TableID.ToString(CultureInfo.InvariantCulture),
                t.TableID, t.TableName, t.GameID, t.MoneyType, t.MaxPlayers, t.PointValue,
                Minlimit = t.EntryFee, Maxlimit = t.EntryFee,
                GameIP = Host, GamePort = RummyPort,
                DisplayTableName = t.TableName,
                Blinds = t.PointValue,
                TotalPlayers = t.Seated.Count + "/" + t.MaxPlayers,
                ShowGameType = t.GameID == "12" ? "Points" : t.GameID == "15" ? "Deals" : "Pool",
            }).ToList();
        }
    }
}
