// The stand-in for the game's server (not a product): the lobby socket (tab-separated, "\n" ended).
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
    public partial class GameServer
    {
        /// <summary>Lobby commands by name: the connection and the command's tab-separated fields
        /// (fields[0] is the name). Run while holding State.Lock.</summary>
        public Dictionary<string, Action<LobbyConnection, string[]>> LobbyHandlers { get; } = new Dictionary<string, Action<LobbyConnection, string[]>>();

        public int LobbyPort { get; private set; }

        readonly List<LobbyConnection> lobbyClients = new List<LobbyConnection>();
        TcpListener lobby;

        /// <summary>The connected lobby clients, now.</summary>
        public LobbyConnection[] LobbyClients { get { lock (lobbyClients) return lobbyClients.ToArray(); } }

        void RegisterLobbySocketHandlers()
        {
            LobbyHandlers["LOGIN"] = LobbyLogin;
            LobbyHandlers["CREDITINFO"] = (connection, fields) => SendCreditInfo(connection);
            LobbyHandlers["REFILLPLAYMONEY"] = RefillPlayMoney;
        }

        /// <summary>ADMINMESSAGE to every connected lobby client; kept in State.AdminMessages.</summary>
        public void SendAdminMessage(string text)
        {
            State.AdminMessages.Enqueue(text);
            Write("ADMINMESSAGE " + text);
            foreach (var client in LobbyClients)
                client.Send("ADMINMESSAGE\t" + text);
        }

        /// <summary>Sends one command (without its "\n") to every lobby connection of that player.
        /// Returns false when the player has none.</summary>
        public bool SendToLobby(string userName, string line)
        {
            bool sent = false;
            foreach (var client in LobbyClients.Where(c => string.Equals(c.UserName, userName, StringComparison.OrdinalIgnoreCase)))
                sent |= client.Send(line);
            return sent;
        }

        /// <summary>CREDITINFO\t{PlayerChip}\t{PlayerPlayChip} to this connection.</summary>
        public void SendCreditInfo(LobbyConnection connection)
        {
            var player = connection.Player;
            if (player == null)
            {
                Write("lobby CREDITINFO before LOGIN, ignored");
                return;
            }
            connection.Send(string.Format(CultureInfo.InvariantCulture, "CREDITINFO\t{0}\t{1}", player.PlayerChip, player.PlayerPlayChip));
        }

        // LOGIN\t{userName}\t{userId}\t{skinId}
        void LobbyLogin(LobbyConnection connection, string[] fields)
        {
            connection.UserName = fields.ElementAtOrDefault(1);
            connection.SkinId = fields.ElementAtOrDefault(3);
            connection.Player = State.FindPlayer(connection.UserName);
            if (connection.Player == null && long.TryParse(fields.ElementAtOrDefault(2), out long userId))
                connection.Player = State.FindPlayer(userId);
            Write("lobby LOGIN " + connection.UserName + (connection.Player == null ? " unknown player" : " ok"));
        }

        // REFILLPLAYMONEY\t{userName}\t{skinId}
        void RefillPlayMoney(LobbyConnection connection, string[] fields)
        {
            var player = State.FindPlayer(fields.ElementAtOrDefault(1)) ?? connection.Player;
            if (player == null)
            {
                Write("lobby REFILLPLAYMONEY unknown player " + fields.ElementAtOrDefault(1));
                return;
            }
            player.PlayerPlayChip = ServerState.PlayMoneyRefill;
            Write("lobby REFILLPLAYMONEY " + player.UserName + " → " + player.PlayerPlayChip.ToString(CultureInfo.InvariantCulture));
            connection.Send(string.Format(CultureInfo.InvariantCulture, "CREDITINFO\t{0}\t{1}", player.PlayerChip, player.PlayerPlayChip));
        }

        void StartLobby(int port)
        {
            lobby = new TcpListener(IPAddress.Parse(Host), port);
            lobby.Start();
            LobbyPort = ((IPEndPoint)lobby.LocalEndpoint).Port;
            Task.Run(LobbyAcceptLoop);
        }

        void StopLobby()
        {
            try { lobby?.Stop(); } catch { }
            foreach (var client in LobbyClients)
                client.Close();
        }

        async Task LobbyAcceptLoop()
        {
            while (!stopping.IsCancellationRequested)
            {
                TcpClient tcp;
                try { tcp = await lobby.AcceptTcpClientAsync(stopping.Token); }
                catch { break; } // stopped
                var connection = new LobbyConnection(tcp);
                lock (lobbyClients) lobbyClients.Add(connection);
                _ = Task.Run(() => LobbyReadLoop(connection));
            }
        }

        async Task LobbyReadLoop(LobbyConnection connection)
        {
            try
            {
                // A game table sends its "CREDITINFO!" here too, ended by "!".
                await connection.ReadCommands(new[] { '\n', '!' }, line => OnLobbyCommand(connection, line.TrimEnd('\r')), stopping.Token);
            }
            catch (Exception) when (stopping.IsCancellationRequested) { }
            catch (Exception ex) { Write("lobby connection " + connection.UserName + " error " + ex.Message); }
            finally
            {
                lock (lobbyClients) lobbyClients.Remove(connection);
                connection.Close();
                if (!stopping.IsCancellationRequested)
                    Write("lobby " + (connection.UserName ?? "client") + " disconnected");
            }
        }

        /// <summary>Runs one lobby command line (without its "\n") from that connection.</summary>
        public void OnLobbyCommand(LobbyConnection connection, string line)
        {
            if (line.Length == 0)
                return;
            string[] fields = line.Split('\t');
            if (!LobbyHandlers.TryGetValue(fields[0], out var handler))
            {
                Write("lobby unknown command from " + (connection.UserName ?? "client") + ": " + line.Replace("\t", "\\t"));
                return;
            }
            try
            {
                lock (State.Lock)
                    handler(connection, fields);
            }
            catch (Exception ex)
            {
                Write("lobby " + fields[0] + " failed: " + ex);
            }
        }
    }

    /// <summary>One client of a text socket: its player, and its commands out, each ended by the socket's terminator.</summary>
    public class TextConnection
    {
        public TcpClient Tcp { get; }
        public string UserName { get; set; }
        public Player Player { get; set; }
        readonly string terminator;
        readonly object sendLock = new object();

        public TextConnection(TcpClient tcp, string terminator)
        {
            Tcp = tcp;
            Tcp.NoDelay = true;
            Tcp.SendTimeout = 5000;
            this.terminator = terminator;
        }

        /// <summary>Sends one command; the terminator is added. False if the connection is gone.</summary>
        public bool Send(string line)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(line + terminator);
            try
            {
                lock (sendLock)
                    Tcp.GetStream().Write(bytes, 0, bytes.Length);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Reads commands until the client leaves, handing on each without its terminator.</summary>
        public async Task ReadCommands(char[] terminators, Action<string> onCommand, CancellationToken token)
        {
            var buffer = new byte[4096];
            var chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
            var decoder = Encoding.UTF8.GetDecoder(); // keeps a character split over two packets
            var pending = new StringBuilder();
            var stream = Tcp.GetStream();
            int count;
            while ((count = await stream.ReadAsync(buffer, token)) > 0)
            {
                pending.Append(chars, 0, decoder.GetChars(buffer, 0, count, chars, 0));
                string text = pending.ToString();
                int end, start = 0;
                while ((end = text.IndexOfAny(terminators, start)) >= 0)
                {
                    onCommand(text.Substring(start, end - start));
                    start = end + 1;
                }
                pending.Remove(0, start);
            }
        }

        public void Close()
        {
            try { Tcp.Close(); } catch { }
        }
    }

    /// <summary>One client on the lobby socket, tied to a player by its LOGIN command.</summary>
    public class LobbyConnection : TextConnection
    {
        public string SkinId { get; set; }

        public LobbyConnection(TcpClient tcp) : base(tcp, "\n")
        {
        }
    }
}
