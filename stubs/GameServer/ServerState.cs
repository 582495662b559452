// The stand-in for the game's server (not a product): its in-memory state.
using System.Collections.Concurrent;
using Newtonsoft.Json;

namespace GameServer
{
    /// <summary>
    /// A player as the server keeps it. Partial: the areas' files add their own fields.
    /// </summary>
    public partial class Player
    {
        public long UserId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>Real-money balance.</summary>
        public double PlayerChip { get; set; }
        /// <summary>Practice (play-money) chips.</summary>
        public double PlayerPlayChip { get; set; }
        public int VIPChips { get; set; }
        public bool IsEmailVerified { get; set; }
        public bool IsPlayMoneyUser { get; set; }
    }

    /// <summary>
    /// Everything the server knows, in memory. Handlers run while holding <see cref="Lock"/>.
    /// Partial: the areas' files add their own collections.
    /// </summary>
    public partial class ServerState
    {
        public const double PlayMoneyRefill = 10000;

        public readonly object Lock = new object();
        public List<Player> Players { get; } = new List<Player>();
        /// <summary>Every admin message sent, oldest first.</summary>
        public ConcurrentQueue<string> AdminMessages { get; } = new ConcurrentQueue<string>();
        /// <summary>A generic place for the areas' data, by key; see <see cref="Get{T}"/>.</summary>
        public Dictionary<string, object> Data { get; } = new Dictionary<string, object>();

        public ServerState()
        {
            Players.AddRange(JsonConvert.DeserializeObject<List<Player>>(ReadSeedFile("players.json")));
        }

        /// <summary>The player with this user name (case-insensitive), or null.</summary>
        public Player FindPlayer(string userName) =>
            userName == null ? null : Players.FirstOrDefault(p => string.Equals(p.UserName, userName, StringComparison.OrdinalIgnoreCase));

        public Player FindPlayer(long userId) => Players.FirstOrDefault(p => p.UserId == userId);

        public long NextUserId() => Players.Count == 0 ? 1001 : Players.Max(p => p.UserId) + 1;

        /// <summary>The object kept under this key in <see cref="Data"/>, made on first use.</summary>
        public T Get<T>(string key) where T : new()
        {
            lock (Data)
            {
                if (!Data.TryGetValue(key, out object value))
                    Data[key] = value = new T();
                return (T)value;
            }
        }

        /// <summary>A data file beside the exe, else the copy embedded in the assembly.</summary>
        public static string ReadSeedFile(string name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name);
            if (File.Exists(path))
                return File.ReadAllText(path);
            using var stream = typeof(ServerState).Assembly.GetManifestResourceStream("GameServer." + name)
                ?? throw new FileNotFoundException("Seed file not found", name);
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }
    }
}
