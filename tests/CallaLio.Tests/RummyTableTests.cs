/*
 * Plays rummy hands between the app, seated as alice123 through taps on the phone, and a second
 * player, bobsmith, who is a raw socket TableClient speaking the server's "!"-terminated,
 * "|"-separated commands. OpenTable opens a fresh table the way the lobby does. SeatBoth seats
 * both players after fixing the server's deal to RunsDeal or a given deal line. The tests then
 * check bob's received commands, the phone's pages, hand and toasts, and the server's seats and
 * credits. Each test gets its own table id from a shared counter, except the tournament table
 * 9103, which is removed and rebuilt every time.
 */
using AndroidHost;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.GameTables;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using CallaLio.Views.Rummy.RummyTable;
using CallaLio.Views.Rummy.SubView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xunit;

namespace CallaLio.Tests
{
    /// <summary>The second player at a table: a plain socket client.</summary>
    class TableClient : IDisposable
    {
        /// <summary>
        /// The connection to the fixture server's rummy port, opened in the constructor and closed
        /// by Dispose.
        /// </summary>
        readonly TcpClient Tcp = new TcpClient();
        /// <summary>
        /// Every complete command received, in arrival order, without its "!" terminator. Entries
        /// are never removed, and both threads lock on this list.
        /// </summary>
        readonly List<string> Received = new List<string>();

        /// <summary>
        /// Connects and starts reading before sending JOINTBL with game id, table id and money type
        /// "R". The last field is the IP for cash tables and the tournament id for game 17.
        /// </summary>
        public TableClient(int port, string user, int tableId, string gameId = "12", string ipOrTournamentId = "127.0.0.1")
        {
            Tcp.Connect("127.0.0.1", port);
            // A background thread, so a blocked Read does not keep the test process alive.
            new Thread(Read) { IsBackground = true }.Start();
            Send($"JOINTBL|{user}|{tableId}|{gameId}|R|{ipOrTournamentId}");
        }

        /// <summary>
        /// Splits the stream into commands on '!'. A command cut across two reads stays in pending
        /// until its terminator arrives; e.g. reading "TURN|1!CAR" stores "TURN|1" and keeps "CAR".
        /// </summary>
        void Read()
        {
            var buffer = new byte[4096];
            var pending = new StringBuilder();
            try
            {
                int count;
                // Read returns 0 when the server closes the connection, which ends the loop; a
                // closed local socket throws instead, and the empty catch below ends the thread
                // then.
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
                    // Keeps only the unterminated tail for the next read.
                    pending.Clear().Append(text);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Each command gets the '!' terminator the reader on the other side splits on.
        /// </summary>
        public void Send(string command) => Tcp.GetStream().Write(Encoding.UTF8.GetBytes(command + "!"));

        /// <summary>The first command received that starts with the prefix, waiting for it.</summary>
        public string WaitFor(string prefix, int milliseconds = 5000)
        {
            // Polls every 20 ms until the deadline. The do loop checks at least once, even with a
            // timeout of 0.
            var until = DateTime.UtcNow.AddMilliseconds(milliseconds);
            do
            {
                lock (Received)
                {
                    // Searches the whole history, so an earlier command with the same prefix is
                    // returned again. For example, after SeatBoth has waited for "TURN|",
                    // WaitFor("TURN|") returns that first turn immediately. Use a longer prefix
                    // such as "TURN|2" to wait for a later one.
                    var found = Received.FirstOrDefault(c => c.StartsWith(prefix));
                    if (found != null)
                        return found;
                }
                Thread.Sleep(20);
            } while (DateTime.UtcNow < until);
            // The message lists everything received, to show what arrived instead.
            throw new TimeoutException("No " + prefix + " in " + string.Join(" ", Received));
        }

        /// <summary>
        /// Closing the socket also ends the reader thread.
        /// </summary>
        public void Dispose() => Tcp.Close();
    }

    [Collection("phone")]
    public class RummyTableTests
    {
        /// <summary>
        /// Shared by all tests, and incremented atomically, so the first table opened gets id 501
        /// and no two tests reuse a table.
        /// </summary>
        static int NextTableId = 500;
        readonly PhoneFixture Fixture;
        readonly GameServer.GameServer Server;

        /// <summary>
        /// xUnit builds a new instance for each test, so these server values are reset before every
        /// test. Alice's 2500 chips are later checked as 1700 after a seat takes the table's 800.
        /// </summary>
        public RummyTableTests(PhoneFixture fixture)
        {
            Fixture = fixture;
            Server = fixture.Server;
            // A short countdown before dealing keeps the tests fast. The long pause keeps a
            // finished hand from leading straight into the next one while a test is still
            // checking.
            Server.State.Rummy.CountdownMs = 200;
            Server.State.Rummy.PauseMs = 60000;
            Server.State.FindPlayer("alice123").PlayerChip = 2500;
            Server.State.FindPlayer("bobsmith").PlayerChip = 1000;
        }

        (Phone, int) OpenTable() => OpenTable(Fixture);

        /// <summary>Logs alice in and opens a new table as the lobby's Play Now does; for GameID 17 the
        /// table of tournament 103, anew, with alice and bob joined to it.</summary>
        internal static (Phone, int) OpenTable(PhoneFixture Fixture, string gameId = "12")
        {
            var Server = Fixture.Server;
            var phone = Fixture.LogIn();
            // A real-money player sees the notifications first; back closes them.
            Assert.True(phone.WaitFor(() => phone.TopPage?.GetType().Name == "NotificationBaners", 10000));
            phone.Back();
            // Game 17 always uses tournament table 9103; every other game id takes the next
            // counter value.
            int tableId = gameId == "17" ? 9103 : Interlocked.Increment(ref NextTableId);
            // The server's state is changed under its own lock, because the server's threads read
            // it too.
            lock (Server.State.Lock)
            {
                var tourney = Server.State.FindRummyTourney("103");
                // For game 17 only, adds each of alice123 and bobsmith to tournament 103 unless
                // already joined, so repeated tests do not add duplicates.
                foreach (var user in new[] { "alice123", "bobsmith" }.Where(u => gameId == "17" && !tourney.Joined(u)))
                    tourney.Players.Add(user);
                // Removing 9103 makes the tournament table start anew for game 17. For the other
                // ids, the key is absent from a fresh run or already gone after a tournament test.
                Server.State.RummyTables.Remove(9103);
                if (gameId != "17")
                    Server.GetRummyTable(tableId).GameID = gameId;
            }
            // These values feed the table screen, e.g. the info popup's "Min - Max : 80 - 800",
            // and 800 is the amount taken from the balance when sitting.
            var table = new CreateRummyTable
            {
                TableID = tableId, TableName = "Points " + tableId, GameID = gameId, MaxPlayers = 6, MoneyType = "R", TournamentId = "103",
                GameIP = "127.0.0.1", GamePort = Server.RummyPort, PointValue = 1, Minlimit = 80, Maxlimit = 800, Chips = 800, Deck = 2
            };
            // Opens the table on the main thread through the same multi-table call the lobby uses.
            phone.Main.Invoke(() => ModCommon.ImplemultiTable.NotifyMultiGameTableControl(table));
            // Game 12 is ready once the free "Seat 6" label shows; other games are ready once the
            // table id label appears.
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyGameTableView && phone.Screen().Contains(gameId == "12" ? "Seat 6" : "lblTableId: " + tableId)));
            return (phone, tableId);
        }

        /// <summary>A deal: the joker, seat 1's and seat 2's hands, the open card, then the rest.</summary>
        static List<int> MakeDeal(int joker, int[] first, int[] second, int open, params int[] closedTop)
        {
            // Two runs of 0–51 plus two more 52 entries, 106 cards in all.
            var rest = Enumerable.Range(0, 52).Concat(Enumerable.Range(0, 52)).Concat(new[] { 52, 52 }).ToList();
            var top = new[] { joker }.Concat(first).Concat(second).Concat(new[] { open }).Concat(closedTop).ToList();
            // List.Remove deletes only the first match, so a card listed once in top removes one
            // of its two copies. With Runs1 and Runs2, 31 cards go on top and 75 follow.
            foreach (int card in top)
                rest.Remove(card);
            return top.Concat(rest).ToList();
        }

        // Kings are wild (joker 12). Seat 1 holds four runs; seat 2 too; the open card is a king.
        static readonly int[] Runs1 = { 0, 1, 2, 16, 17, 18, 32, 33, 34, 48, 49, 50, 51 };
        /// <summary>
        /// Seat 2's hand, disjoint from Runs1. The deal puts 25 as the open card and 6, 7, 8 on top
        /// of the closed deck, so the first closed draw gets 6.
        /// </summary>
        static readonly int[] Runs2 = { 3, 4, 5, 19, 20, 21, 35, 36, 37, 40, 41, 42, 43 };
        static List<int> RunsDeal() => MakeDeal(12, Runs1, Runs2, 25, 6, 7, 8);

        /// <summary>Alice at her seat, bob (a socket client) at his, and the round dealt (RunsDeal,
        /// or the cards of GameServer's "deal" line).</summary>
        (Phone, int, TableClient) SeatBoth(int aliceSeat, int bobSeat, string deal = null)
        {
            var (phone, tableId) = OpenTable();
            // Set before the seats fill, so the hand dealt once both are seated uses these cards.
            // A deal line replaces them.
            Server.State.Rummy.Deal = RunsDeal();
            if (deal != null)
                Server.SetDeal(deal);
            phone.Tap("Seat " + aliceSeat);
            var bob = new TableClient(Server.RummyPort, "bobsmith", tableId);
            // Bob waits until he has the table's details before asking for his seat.
            bob.WaitFor("SETDETAILS|6");
            bob.Send($"SEATRESERVEDREQ|bobsmith|{bobSeat}|{tableId}");
            // Bob's first TURN shows the round has started; the phone is then polled until its
            // hand and both decks are shown.
            bob.WaitFor("TURN|");
            Assert.True(phone.WaitFor(() => Dealt(phone)));
            return (phone, tableId, bob);
        }

        /// <summary>The dealt hand and both decks shown, as the player sees them before touching them.</summary>
        static bool Dealt(Phone phone) => phone.TopPage is RummyGameTableView && HandCount(phone) == 13
            && new[] { "ListItems", "FramecloseTap", "FrameOpenDeck" }.All(phone.Shows);

        /// <summary>The table on the game tab, whatever popup is over it.</summary>
        static Page Table() => ((IPageContainer<Page>)((TabbedPage)Application.Current.MainPage).Children[1]).CurrentPage;

        /// <summary>
        /// Flattens the grouped hand: each item of ItemsSource is a group whose cards are listed in
        /// order. It touches views, so it must run on the main thread, as HandCount does.
        /// </summary>
        static IEnumerable<object> Hand(Phone phone) =>
            ((CollectionView)Table().FindByName("ListItems")).ItemsSource.Cast<IEnumerable>().SelectMany(g => g.Cast<object>()).ToList();

        /// <summary>
        /// Counts the hand on the main thread for use inside WaitFor and assertions.
        /// </summary>
        static int HandCount(Phone phone) => phone.Main.Invoke(() => Hand(phone).Count());

        /// <summary>A draw from the closed deck, the drawn card (the hand's last) then selected.</summary>
        static void DrawAndSelectTheDrawnCard(Phone phone)
        {
            // Draws from the closed deck; with RunsDeal the drawn card is 6.
            phone.Tap("FramecloseTap");
            Assert.True(phone.WaitFor(() => HandCount(phone) == 14));
            // Position 13 is the fourteenth card, which the helper's summary describes as the
            // drawn one.
            phone.Pick("ListItems", 13);
        }

        /// <summary>
        /// Looks up the server-side seat whose player has the given user name; First throws if that
        /// player is not seated.
        /// </summary>
        GameServer.RummySeat SeatOf(int tableId, string user) => Server.State.RummyTables[tableId].Seats.First(s => s.Player?.UserName == user);

        [Fact]
        public void OpenATable()
        {
            var (phone, tableId) = OpenTable();
            // Shows the app joined this very table on the server.
            Assert.Contains(Server.Log.ToArray(), l => l.Contains("rummy JOINTBL alice123 table " + tableId));
            var screen = phone.Screen();
            for (int seat = 1; seat <= 6; seat++)
                Assert.Contains("Seat " + seat, screen);
            Assert.True(phone.WaitFor(() => ModCommon.IsGameTableOpen));
            Assert.Contains("Points\nRummy", screen);
            phone.Tap("InfoIcon");
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyGameTableInfoPopUp));
            Assert.Contains("Min - Max : 80 - 800", phone.Screen());
        }

        [Fact]
        public void Sit()
        {
            var (phone, tableId) = OpenTable();
            phone.Tap("Seat 3");
            // Sitting takes the table's 800 chips from 2500, leaving 1700; the seat label
            // disappears once the seat shows alice.
            Assert.True(phone.WaitFor(() => Server.State.FindPlayer("alice123").PlayerChip == 1700 && !phone.Screen().Contains("Seat 3")));
            Assert.Equal(800, SeatOf(tableId, "alice123").Credit);
            phone.Tap("Seat 4");
            // A second seat tap is refused with a toast.
            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "You are already on table"));
        }

        [Fact]
        public void SitWithAShortBalanceIsRefused()
        {
            // 50 chips is less than the table's 800 buy-in.
            Server.State.FindPlayer("alice123").PlayerChip = 50;
            var (phone, tableId) = OpenTable();
            phone.Tap("Seat 1");
            Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "Not enough Chips."));
            // A refused sit must leave every seat free on the server.
            Assert.All(Server.State.RummyTables[tableId].Seats, s => Assert.True(s.IsFree));
        }

        [Fact]
        public void Deal()
        {
            var console = Console.Out;
            var log = new System.IO.StringWriter();
            // Captures the app's console output; Synchronized makes the writer safe for the app's
            // threads.
            Console.SetOut(System.IO.TextWriter.Synchronized(log));
            // Bob holds seat 1, so the first turn is his.
            var (phone, tableId, bob) = SeatBoth(2, 1);
            using (bob)
            {
                // Bob in seat 1 gets seat 1's cards, Runs1, joined by ":".
                Assert.Equal("CARDS|" + string.Join(":", Runs1), bob.WaitFor("CARDS|"));
                Assert.Equal("TURN|1", bob.WaitFor("TURN|"));
                // Alice taps the closed deck while it is bob's turn; the hand counts below show it
                // took no card.
                phone.Tap("FramecloseTap");
                bob.Send("REQCARD|1|C");
                // Bob's draw gets 6, the first closed card of RunsDeal.
                Assert.Equal("RESPCARD|1|C|6", bob.WaitFor("RESPCARD|"));
                Assert.Equal(13, SeatOf(tableId, "alice123").Hand.Count);
                Assert.Equal(13, HandCount(phone));
                // Restores the real console before reading the captured log.
                Console.SetOut(console);
                // The first turn is handled once the hand is laid out.
                Assert.DoesNotContain("startIndex", log.ToString());
                phone.Tap("CLOSE");
                // Closing during a hand is refused with a message instead of leaving.
                Assert.True(phone.WaitFor(() => phone.Screen().Contains("You are in the middle of a hand.")));
            }
        }

        [Fact]
        public void Draw()
        {
            var (phone, tableId, bob) = SeatBoth(1, 2);
            using (bob)
            {
                phone.Tap("FrameOpenDeck");
                // The open card, 25, is a joker under this deal, and the open deck refuses jokers.
                Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "You Can't Pick the Joker Card"));
                phone.Tap("FramecloseTap");
                Assert.True(phone.WaitFor(() => HandCount(phone) == 14));
                // Bob is told alice drew from the closed deck, with the card field empty.
                Assert.Equal("RESPCARD|1|C|", bob.WaitFor("RESPCARD|"));
                phone.Tap("FramecloseTap");
                // A second draw in the same turn is refused until a card is discarded.
                Assert.True(phone.WaitFor(() => phone.Toasts.LastOrDefault() == "Please DISCARD one card !!!"));
            }
        }

        [Fact]
        public void Discard()
        {
            var (phone, tableId, bob) = SeatBoth(1, 2);
            using (bob)
            {
                DrawAndSelectTheDrawnCard(phone);
                Assert.True(phone.WaitFor(() => phone.Screen().Contains("DISCARD")));
                phone.Tap("DISCARD");
                // The selected card 6 is thrown, and the turn passes to seat 2.
                Assert.Equal("THROWNCARD|1|6", bob.WaitFor("THROWNCARD|"));
                Assert.Equal("TURN|2", bob.WaitFor("TURN|2"));
                // Bob's discard shows on alice's open deck.
                bob.Send("REQCARD|2|C");
                // Bob has to draw before his throw of 3 counts.
                bob.WaitFor("RESPCARD|2");
                bob.Send("THROWNCARD|2|3");
                // Alice's open deck must show the image file that ModCommon gives for card 3.
                Assert.True(phone.WaitFor(() => ((Table().FindByName("FrameOpenDeck") as Frame).Content as Image).Source is FileImageSource f && f.File == ModCommon.GetRummyDeckCard(3)));
            }
        }

        [Fact]
        public void Group()
        {
            var (phone, tableId, bob) = SeatBoth(1, 2);
            using (bob)
            {
                // The assertion expects positions 0 and 3 to hold cards 0 and 16, the first and
                // fourth of Runs1.
                phone.Pick("ListItems", 0);
                phone.Pick("ListItems", 3);
                Assert.True(phone.WaitFor(() => phone.Screen().Contains("QUICK GROUP")));
                phone.Tap("QUICK GROUP");
                // The server must receive a group made of exactly 0 and 16, compared in sorted
                // order.
                Assert.True(phone.WaitFor(() => SeatOf(tableId, "alice123").Groups.Any(g => g.OrderBy(c => c).SequenceEqual(new[] { 0, 16 }))));
                // After the quick group the server holds five groups for alice.
                Assert.Equal(5, SeatOf(tableId, "alice123").Groups.Count);
            }
        }

        [Fact]
        public void FinishAndDeclare()
        {
            var (phone, tableId, bob) = SeatBoth(1, 2);
            using (bob)
            {
                DrawAndSelectTheDrawnCard(phone);
                phone.Tap("FINISH");
                Assert.True(phone.WaitFor(() => phone.TopPage is ToFinishPopUp));
                phone.Tap("Yes");
                Assert.True(phone.WaitFor(() => phone.Screen().Contains("DECLARE")));
                phone.Tap("DECLARE");
                Assert.True(phone.WaitFor(() => phone.TopPage is ToFinishPopUp));
                phone.Tap("Yes");
                // Finishing with the drawn card 6 is announced to bob with alice's name; the last
                // field reads False.
                Assert.Equal("ARRANGECARDS|1|6|alice123|False", bob.WaitFor("ARRANGECARDS|"));
                // Bob declares his Runs2 hand as four runs.
                bob.Send("DECLARE|2|0|3,4,5|19,20,21|35,36,37|40,41,42,43");
                // A valid declaration by bob's seat scores 0 for him.
                Assert.Equal("WINNERPOINT|0|1", bob.WaitFor("WINNERPOINT|"));
                Assert.True(phone.WaitFor(() => phone.TopPage is WINNERPopUpPage));
            }
        }

        [Fact]
        public void AWrongDeclarationScores80()
        {
            var (phone, tableId, bob) = SeatBoth(2, 1);
            using (bob)
            {
                bob.Send("REQCARD|1|C");
                bob.WaitFor("RESPCARD|");
                // Bob finishes with 6 and declares Runs1 as three groups, the first of them
                // merging two runs into six cards.
                bob.Send("FINISHED|1|6");
                bob.Send("DECLARE|1|0|0,1,2,16,17,18|32,33,34|48,49,50,51");
                // This declaration scores 80 for bob; alice's credit goes from 800 to 880.
                Assert.Equal("WINNERPOINT|80|2", bob.WaitFor("WINNERPOINT|"));
                Assert.Equal(880, SeatOf(tableId, "alice123").Credit);
                Assert.True(phone.WaitFor(() => phone.TopPage is WINNERPopUpPage));
            }
        }

        [Fact]
        public void Drop()
        {
            var (phone, tableId, bob) = SeatBoth(1, 2);
            using (bob)
            {
                phone.Tap("DROP");
                Assert.True(phone.WaitFor(() => phone.TopPage is ToFinishPopUp));
                phone.Tap("Yes");
                // Dropping before drawing costs 20: alice's credit goes from 800 to 780.
                Assert.StartsWith("RUMMY|1|alice123|20|-20|", bob.WaitFor("RUMMY|1"));
                Assert.Equal(780, SeatOf(tableId, "alice123").Credit);
                Assert.True(phone.WaitFor(() => phone.TopPage is WINNERPopUpPage));
            }
        }

        [Fact]
        public void ADropAfterADrawScores40()
        {
            var (phone, tableId, bob) = SeatBoth(2, 1);
            using (bob)
            {
                bob.Send("REQCARD|1|C");
                bob.WaitFor("RESPCARD|");
                // Bob drops after drawing, so he pays 40, and alice's credit goes from 800 to 840.
                bob.Send("DROP|1|0,1,2");
                Assert.StartsWith("RUMMY|1|bobsmith|40|-40|", bob.WaitFor("RUMMY|1"));
                Assert.Equal(840, SeatOf(tableId, "alice123").Credit);
                Assert.True(phone.WaitFor(() => phone.TopPage is WINNERPopUpPage));
            }
        }

        [Fact]
        public void DropComesBackAfterTheFirstTurn()
        {
            var (phone, tableId, bob) = SeatBoth(1, 2);
            using (bob)
            {
                // Alice plays a full first turn (draw 6, discard 6), then bob draws and throws 3.
                // The DROP button returns for her second turn.
                DrawAndSelectTheDrawnCard(phone);
                phone.Tap("DISCARD");
                bob.WaitFor("TURN|2");
                bob.Send("REQCARD|2|C");
                bob.Send("THROWNCARD|2|3");
                bob.WaitFor("THROWNCARD|2");
                Assert.True(phone.WaitFor(() => phone.Screen().Contains("DROP")));
                phone.Tap("DROP");
                Assert.True(phone.WaitFor(() => phone.TopPage is ToFinishPopUp));
                phone.Tap("Yes");
                // A drop after the first turn costs 40, not 20.
                Assert.StartsWith("RUMMY|1|alice123|40|-40|", bob.WaitFor("RUMMY|1"));
                Assert.True(phone.WaitFor(() => phone.TopPage is WINNERPopUpPage));
            }
        }

        [Fact]
        public void ADealLinesWinningHandScoresZeroAndTheOthersTheirPoints()
        {
            // Bob's four runs, then alice's three runs and four odd cards (2+4+6+8 points), the open card, bob's draw.
            var (phone, tableId, bob) = SeatBoth(2, 1, "12,0,1,2,16,17,18,32,33,34,48,49,50,51,3,4,5,19,20,21,35,36,37,40,42,44,46,25,6");
            using (bob)
            {
                bob.Send("REQCARD|1|C");
                bob.Send("FINISHED|1|6");
                bob.Send("DECLARE|1|0|0,1,2|16,17,18|32,33,34|48,49,50,51");
                Assert.True(phone.WaitFor(() => phone.Screen().Contains("DECLARE")));
                phone.Tap("DECLARE");
                Assert.True(phone.WaitFor(() => phone.TopPage is ToFinishPopUp));
                phone.Tap("Yes");
                // Bob's valid declaration scores 0 and wins alice's 20 points.
                Assert.StartsWith("RUMMY|1|bobsmith|0|20|", bob.WaitFor("RUMMY|1"));
                // Alice's 20 come from the four odd cards in the deal line, 2 + 4 + 6 + 8.
                Assert.StartsWith("RUMMY|2|alice123|20|-20|", bob.WaitFor("RUMMY|2"));
                Assert.True(phone.WaitFor(() => phone.TopPage is WINNERPopUpPage));
            }
        }

        [Fact]
        public void ADropOffTurnIsSentAtTheNextTurn()
        {
            var (phone, tableId, bob) = SeatBoth(2, 1);
            using (bob)
            {
                // Off turn, the buttons are laid out again as the first turn arrives: tap DROP once it stays.
                Assert.True(phone.WaitFor(() => { try { phone.Tap("DROP"); return true; } catch (InvalidOperationException) { return false; } }));
                Assert.True(phone.WaitFor(() => phone.TopPage is ToFinishPopUp));
                phone.Tap("Yes");
                // Gives the server time to act on the drop. The seat must still not be marked as
                // dropped, because a drop made off turn is held back.
                Thread.Sleep(300);
                Assert.False(SeatOf(tableId, "alice123").Dropped);
                bob.Send("REQCARD|1|C");
                bob.WaitFor("RESPCARD|");
                bob.Send("THROWNCARD|1|6");
                // The held drop is sent once bob's turn ends, costing 20 since alice had not
                // drawn.
                Assert.StartsWith("RUMMY|2|alice123|20|-20|", bob.WaitFor("RUMMY|2"));
                Assert.True(phone.WaitFor(() => phone.TopPage is WINNERPopUpPage));
            }
        }

        [Fact]
        public void Score()
        {
            var (phone, tableId, bob) = SeatBoth(1, 2);
            using (bob)
            {
                phone.Tap("FramecloseTap");
                Assert.True(phone.WaitFor(() => HandCount(phone) == 14));
                // Bob drops before drawing, scoring 20, which ends the hand for two players.
                bob.Send("DROP|2|3,4,5");
                Assert.True(phone.WaitFor(() => phone.TopPage is WINNERPopUpPage, 8000));
                var rows = phone.Main.Invoke(() => ((ListView)phone.TopPage.FindByName("WinnerListview")).ItemsSource.Cast<CallaLio.ViewModels.RummyGameTable.PlayerWinningInfo>().ToList());
                // Rows are sorted by seat: seat 1's result is the winner image and seat 2's is
                // LOST.
                Assert.Equal(new[] { "ImgRummyWinner.png", "LOST" }, rows.OrderBy(r => r.PlayerSitNo).Select(r => r.Result));
                Assert.Equal(20, rows.First(r => r.PlayerSitNo == 1).Winning);
                // Bob paid his 20 points at 1 a point.
                Assert.Equal(820, SeatOf(tableId, "alice123").Credit);
                Assert.Equal(780, SeatOf(tableId, "bobsmith").Credit);
            }
        }

        [Fact]
        public void ReconnectAndSit()
        {
            var (phone, tableId) = OpenTable();
            var console = Console.Out;
            var log = new System.IO.StringWriter();
            var writer = System.IO.TextWriter.Synchronized(log);
            // The app's log goes to the console, so the connect error can be read from the
            // capture.
            Console.SetOut(writer);
            Server.StopRummy();
            // The table's next check fails to connect again (the app's log is on the console), under the cover.
            bool lost = phone.WaitFor(() => { lock (writer) return log.ToString().Contains("Error AsyncSocketClient-Connect"); }, 8000)
                && phone.WaitFor(() => phone.Screen().Contains("No internet connection"));
            Console.SetOut(console);
            // A seat tap lost on the way; bob takes that seat before alice's table joins again.
            phone.Tap("Seat 1");
            // Restarts on the same port, so the app can reconnect without being told a new
            // address.
            Server.StartRummy(Server.RummyPort);
            Assert.True(lost);
            using var bob = new TableClient(Server.RummyPort, "bobsmith", tableId);
            bob.Send($"SEATRESERVEDREQ|bobsmith|1|{tableId}");
            // Two JOINTBL lines for this table mean alice's app joined it once at opening and once
            // again after reconnecting.
            Assert.True(phone.WaitFor(() => !phone.Screen().Contains("No internet connection") && Server.Log.Count(l => l.Contains("rummy JOINTBL alice123 table " + tableId)) == 2, 12000));
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("bobsmith")));
            phone.Tap("Seat 2");
            // Alice takes seat 2 after bob's seat 1 appears; bob is told her seat, her id 1001 and
            // her name.
            Assert.StartsWith("SETDETAILS|2|1001|alice123|", bob.WaitFor("SETDETAILS|2|1001"));
            // Their round is dealt now, not over the next test's app.
            Assert.True(phone.WaitFor(() => Dealt(phone)));
        }

        [Fact]
        public void ProfileOfAnotherPlayerShowsTheirCountsAndEmojisReachTheTable()
        {
            var (phone, tableId, bob) = SeatBoth(1, 2);
            using (bob)
            {
                phone.Tap("bobsmith");
                Assert.True(phone.WaitFor(() => phone.TopPage is ShowOtherProfileData));
                // Reads the popup's private view model by reflection, so the loaded figures can be
                // compared.
                var profile = (GameTablePopupViewModel)typeof(ShowOtherProfileData).GetField("vm", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(phone.TopPage);
                var player = Server.State.FindPlayer("bobsmith");
                // Hands are loaded last, so the wait is on them before the other fields are
                // compared.
                Assert.True(phone.WaitFor(() => profile.Career_TotalHands == player.HandsDealt.ToString()));
                // The profile must show bob's name, id 1002, seats taken as games and hands won as
                // wins.
                Assert.Equal(("bobsmith", 1002L, player.SeatsTaken.ToString(), player.HandsWon.ToString()), (profile.lblUserName, profile.lblUserId, profile.Career_TotalGames, profile.Career_Winner));
                phone.Pick("EmojiItemList", 1);
                // Picking emoji row 1 sends "Emoji2" from alice in seat 1 toward seat 2.
                Assert.Equal("EMOJI|alice123|2|Emoji2|1", bob.WaitFor("EMOJI|"));

                bob.Send("EMOJI|bobsmith|1|Emoji3");
                // The table's private image that carries an emoji arriving for seat 2's move, read
                // by reflection.
                var mover = (Image)typeof(RummyGameTableView).GetField("EmojiMover2", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Table());
                // Bob's "Emoji3" must make that image visible with the sprite file mapped to
                // Emoji3.
                Assert.True(phone.WaitFor(() => mover.IsVisible && (mover.Source as FileImageSource)?.File == AnimationCLS.objEmojiSpriteBtn["Emoji3"]));
            }
        }

        /// <summary>Alice drops the first hand of tournament 103 against bob and is offered the rebuy and the deal.</summary>
        (Phone phone, int tableId, TableClient bob, double balance) DropAtTheTourney()
        {
            // The tournament's first hand also uses RunsDeal.
            Server.State.Rummy.Deal = RunsDeal();
            var (phone, tableId) = OpenTable(Fixture, "17");
            // Alice takes the tournament's first seat, and the first turn.
            Assert.True(phone.WaitFor(() => Server.State.RummyTables.TryGetValue(tableId, out var table) && table.Seats.Any(s => s.Player?.UserName == "alice123")));
            // Bob joins the same table with game id 17 and tournament 103 in place of an IP.
            var bob = new TableClient(Server.RummyPort, "bobsmith", tableId, "17", "103");
            // Alice holds seat 1, so the first turn is hers and bob waits for it.
            bob.WaitFor("TURN|1");
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyGameTableView && HandCount(phone) == 13));
            phone.Tap("DROP");
            Assert.True(phone.WaitFor(() => phone.TopPage is ToFinishPopUp));
            phone.Tap("Yes");
            // The tournament's round end carries its rejoin flag and text.
            Assert.Equal(6, bob.WaitFor("SHOWWINNER|").Split('|').Length);
            Assert.StartsWith("ICMDEAL|30|0|1]alice123-", bob.WaitFor("ICMDEAL|"));
            Assert.True(phone.WaitFor(() => phone.TopPage is WINNERPopUpPage));
            // Back closes the winner popup; the balance after the hand is kept so the rebuy's
            // charge can be measured against it.
            phone.Back();
            double balance = Server.State.FindPlayer("alice123").PlayerChip;
            // The rebuy offer is shown on the table once the popup is gone.
            Assert.True(phone.WaitFor(() => phone.TopPage is RummyGameTableView && phone.Screen().Contains("Label: Rebuy Cost")));
            return (phone, tableId, bob, balance);
        }

        [Fact]
        public void TourneyRebuyAddsTheChipsAndTheDealAnswerIsKept()
        {
            var (phone, tableId, bob, balance) = DropAtTheTourney();
            using (bob)
            {
                phone.Tap("1X");
                // A single rebuy brings alice's seat credit to 1980 and charges 50 from her
                // balance.
                Assert.True(phone.WaitFor(() => SeatOf(tableId, "alice123").Credit == 1980));
                Assert.Equal(balance - 50, Server.State.FindPlayer("alice123").PlayerChip);

                phone.Tap("Accept");
                // Accepting the deal is sent to bob with 1 and stored on the server as true for
                // alice.
                Assert.Equal("ICMACCEPT|alice123|1", bob.WaitFor("ICMACCEPT|"));
                Assert.True(Server.State.RummyTables[tableId].DealAnswers["alice123"]);
                LeaveTheTable(phone);
            }
        }

        [Fact]
        public void TourneyDoubleRebuyAddsTwiceTheChips()
        {
            var (phone, tableId, bob, balance) = DropAtTheTourney();
            using (bob)
            {
                phone.Tap("2X");
                Assert.True(phone.WaitFor(() => SeatOf(tableId, "alice123").Credit == 2980));
                // The double rebuy charges 100, twice the single rebuy.
                Assert.Equal(balance - 100, Server.State.FindPlayer("alice123").PlayerChip);
                LeaveTheTable(phone);
            }
        }

        /// <summary>Leaves between hands, so that no next hand reaches the next test's app.</summary>
        static void LeaveTheTable(Phone phone)
        {
            phone.Tap("CLOSE");
            // Between hands, CLOSE shows an Exit option instead of the in-hand message.
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("Exit")));
            phone.Tap("Exit");
            Assert.True(phone.WaitFor(() => phone.TopPage is CallaLio.Views.Home.HomeLobby));
        }

        [Fact]
        public void Leave()
        {
            var (phone, tableId) = OpenTable();
            phone.Tap("Seat 1");
            // Seated on the server, and on the table once its seat shows her.
            Assert.True(phone.WaitFor(() => Server.State.FindPlayer("alice123").PlayerChip == 1700 && !phone.Screen().Contains("Seat 1")));
            LeaveTheTable(phone);
            // Leaving returns the 800 at the table to alice's 1700, so the lobby and the server
            // both show 2500 again.
            Assert.True(phone.WaitFor(() => phone.Screen().Contains("₹ 2,500.00")));
            Assert.False(ModCommon.IsGameTableOpen);
            Assert.Equal(2500, Server.State.FindPlayer("alice123").PlayerChip);
        }
    }
}
