using AndroidHost;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.Rummy.RummyTable;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace CallaLio.Tests
{
    /// <summary>The second player at a table: a plain socket client.</summary>
    class TableClient : IDisposable
    {
        readonly TcpClient Tcp = new TcpClient();
        readonly List<string> Received = new List<string>();

        public TableClient(int port, string user, int tableId)
        {
            Tcp.Connect("127.0.0.1", port);
            new Thread(Read) { IsBackground = true }.Start();
            Send($"JOINTBL|{user}|{tableId}|12|R|127.0.0.1");
        }

        void Read()
        {
            var buffer = new byte[4096];
            var pending = new StringBuilder();
            try
            {
                int count;
                while ((count = Tcp.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending.Append(Encoding.UTF8.GetString(buffer, 0, count));
                    string text = pending.ToString();
                    int end;
                    while ((end = text.IndexOf('!')) >= 0)
                    {
                        lock (Received) Received.Add(text.Substring(0, end));
                        text = text.Substring(end + 1);
                    }
                    pending.Clear().Append(text);
                }
            }
            catch (Exception) { }
        }

        public void Send(string command) => Tcp.GetStream().Write(Encoding.UTF8.GetBytes(command + "!"));

        /// <summary>The first command received that starts with the prefix, waiting for it.</summary>
        public string WaitFor(string prefix, int milliseconds = 5000)
        {
            var until = DateTime.UtcNow.AddMilliseconds(milliseconds);
            do
            {
                lock (Received)
                {
                    var found = Received.FirstOrDefault(c => c.StartsWith(prefix));
                    if (found != null)
                        return found;
                }
                Thread.Sleep(20);
            } while (DateTime.UtcNow < until);
            throw new TimeoutException("No " + prefix + " in " + string.Join(" ", Received));
        }

        public void Dispose() => Tcp.Close();
    }

    [Collection("phone")]
    public class RummyTableTests
    {
        static int NextTableId = 500;
        readonly PhoneFixture Fixture;
        readonly GameServer.GameServer Server;

        public RummyTableTests(PhoneFixture fixture)
        {
            Fixture = fixture;
            Server = fixture.Server;
            Server.State.Rummy.CountdownMs = 200;
            Server.State.Rummy.PauseMs = 60000;
            Server.State.FindPlayer("alice123").PlayerChip = 2500;
            Server.State.FindPlayer("bobsmith").PlayerChip = 1000;
        }

        /// <summary>Logs alice in and opens a new table as the lobby's Play Now does.</summary>
        (Phone, int) OpenTable()
        {
            var phone = Fixture.LogIn();
            // A real-money player sees the notifications first; back closes them.
            if (phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners", 2000))
                phone.Back();
            int tableId = Interlocked.Increment(ref NextTableId);
            Server.GetRummyTable(tableId);
            var table = new CreateRummyTable
            {
                TableID = tableId, TableName = "Points " + tableId, GameID = "12", MaxPlayers = 6, MoneyType = "R",
                GameIP = "127.0.0.1", GamePort = Server.RummyPort, PointValue = 1, Minlimit = 80, Maxlimit = 800, Chips = 800, Deck = 2
            };
            phone.Main.Invoke(() => ModCommon.ImplemultiTable.NotifyMultiGameTableControl(table));
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyGameTableView && phone.Screen().Contains("Seat 6")));
            return (phone, tableId);
        }

        [Fact]
        public void OpenATable()
        {
            var (phone, tableId) = OpenTable();
            Assert.Contains(Server.Log.ToArray(), l => l.Contains("rummy JOINTBL alice123 table " + tableId));
            var screen = phone.Screen();
            for (int seat = 1; seat <= 6; seat++)
                Assert.Contains("Seat " + seat, screen);
            Assert.True(ModCommon.IsGameTableOpen);
            Assert.Contains("Points\nRummy", screen);
        }
    }
}
