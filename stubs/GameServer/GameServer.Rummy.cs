// The stand-in for the game's server (not a product): the rummy table socket ("|"-separated,
// "!" ended), dealing and scoring a plain game of 13-card points rummy.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
    public partial class GameServer
    {
        /// <summary>Table commands by name: the connection and the command's fields (fields[0] is
        /// the name). Run while holding State.Lock.</summary>
        public Dictionary<string, Action<RummyConnection, string[]>> RummyHandlers { get; } = new Dictionary<string, Action<RummyConnection, string[]>>();

        /// <summary>The rummy table socket's port (GamePort of every rummy table).</summary>
        public int RummyPort { get; private set; }

        TcpListener rummy;
        readonly List<RummyConnection> rummyClients = new List<RummyConnection>();
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        void RegisterRummyHandlers()
        {
            RummyHandlers["JOINTBL"] = JoinTable;
            RummyHandlers["SEATRESERVEDREQ"] = ReserveSeat;
            RummyHandlers["TAKECREDIT"] = (c, f) => Write("rummy TAKECREDIT table " + f.ElementAtOrDefault(1) + " seat " + f.ElementAtOrDefault(2));
            RummyHandlers["REQCARD"] = RequestCard;
            RummyHandlers["THROWNCARD"] = ThrowCard;
            RummyHandlers["GROUP"] = (c, f) => KeepGroups(c, SeatOf(c, f.ElementAtOrDefault(2)), f.Skip(3));
            RummyHandlers["PREFINISHED"] = PreFinished;
            RummyHandlers["FINISHED"] = Finished;
            RummyHandlers["DECLARE"] = Declare;
            RummyHandlers["DROP"] = Drop;
            RummyHandlers["CHAT"] = Chat;
            RummyHandlers["LOGGEDOUTPLAYER"] = LoggedOut;
            RummyHandlers["RELOADCREDIT"] = ReloadCredit;
            RummyHandlers["LOGIN"] = Login;
            RummyHandlers["UNRESERVE"] = Unreserve;
            RummyHandlers["EMOJI"] = Emoji;
            RummyHandlers["REBUYOK"] = Rebuy;
            RummyHandlers["ICMACCEPT"] = RummyHandlers["ICMDECLINED"] = DealAnswer;
        }

        /// <summary>The table with this id, made with the usual points-rummy limits on first use.</summary>
        public RummyTableGame GetRummyTable(int tableId, int maxPlayers = 6, double minlimit = 80, double maxlimit = 800, double pointValue = 1, string moneyType = "R")
        {
            lock (State.Lock)
            {
                if (!State.RummyTables.TryGetValue(tableId, out var table))
                {
                    table = new RummyTableGame
                    {
                        TableID = tableId,
                        TableName = "Points " + tableId,
                        MaxPlayers = maxPlayers,
                        Minlimit = minlimit,
                        Maxlimit = maxlimit,
                        PointValue = pointValue,
                        MoneyType = moneyType,
                        Seats = Enumerable.Range(1, maxPlayers).Select(n => new RummySeat { SeatNo = n }).ToArray()
                    };
                    State.RummyTables[tableId] = table;
                }
                return table;
            }
        }

        #region Socket
        /// <summary>Opens the table socket; after StopRummy, on RummyPort again.</summary>
        public void StartRummy(int port)
        {
            var listener = rummy = new TcpListener(IPAddress.Parse(Host), port);
            rummy.Start();
            RummyPort = ((IPEndPoint)rummy.LocalEndpoint).Port;
            Task.Run(() => RummyAcceptLoop(listener));
        }

        /// <summary>Closes the table socket and its connections, as a stopped server does; the tables stay.</summary>
        public void StopRummy() => rummy.Stop();

        async Task RummyAcceptLoop(TcpListener listener)
        {
            while (!stopping.IsCancellationRequested)
            {
                TcpClient tcp;
                try { tcp = await listener.AcceptTcpClientAsync(stopping.Token); }
                catch { break; }
                var connection = new RummyConnection(tcp);
                lock (rummyClients) rummyClients.Add(connection);
                _ = Task.Run(() => RummyReadLoop(connection));
            }
            try { listener.Stop(); } catch { }
            lock (rummyClients)
                foreach (var client in rummyClients)
                    client.Close();
        }

        async Task RummyReadLoop(RummyConnection connection)
        {
            try
            {
                await connection.ReadCommands(new[] { '!' }, command => OnRummyCommand(connection, command), stopping.Token);
            }
            catch (Exception) when (stopping.IsCancellationRequested) { }
            catch (Exception ex) { Write("rummy connection " + connection.UserName + " error " + ex.Message); }
            finally
            {
                lock (rummyClients) rummyClients.Remove(connection);
                lock (State.Lock)
                    connection.Table?.Connections.Remove(connection);
                connection.Close();
            }
        }

        /// <summary>Runs one table command (without its "!") from that connection.</summary>
        public void OnRummyCommand(RummyConnection connection, string command)
        {
            command = command.Trim();
            if (command.Length == 0)
                return;
            string[] fields = command.Split('|');
            if (!RummyHandlers.TryGetValue(fields[0], out var handler))
            {
                Write("rummy unknown command from " + (connection.UserName ?? "client") + ": " + command);
                return;
            }
            try
            {
                lock (State.Lock)
                    handler(connection, fields);
            }
            catch (Exception ex)
            {
                Write("rummy " + fields[0] + " failed: " + ex);
            }
        }

        static void SendAll(RummyTableGame table, string command)
        {
            foreach (var connection in table.Connections.ToList())
                connection.Send(command);
        }

        static string Details(RummySeat seat) => seat.IsFree
            ? string.Format(Inv, "SETDETAILS|{0}|0||0|False||", seat.SeatNo)
            : string.Format(Inv, "SETDETAILS|{0}|{1}|{2}|{3}|False|{2}|", seat.SeatNo, seat.Player.UserId, seat.Player.UserName, seat.Credit);

        void SendBalance(Player player)
        {
            SendToLobby(player.UserName, string.Format(Inv, "CREDITINFO\t{0}\t{1}", player.PlayerChip, player.PlayerPlayChip));
        }

        static double Balance(RummyTableGame table, Player player) => table.MoneyType == "R" ? player.PlayerChip : player.PlayerPlayChip;

        static void AddBalance(RummyTableGame table, Player player, double amount)
        {
            if (table.MoneyType == "R")
                player.PlayerChip = Math.Round(player.PlayerChip + amount, 2);
            else
                player.PlayerPlayChip = Math.Round(player.PlayerPlayChip + amount, 2);
        }

        /// <summary>The seat this connection's player holds, if it is the seat the command names.</summary>
        static RummySeat SeatOf(RummyConnection connection, string seatField)
        {
            var table = connection.Table;
            if (table == null || !int.TryParse(seatField, out int seatNo))
                return null;
            var seat = table.Seat(seatNo);
            return seat != null && !seat.IsFree && seat.Player == connection.Player ? seat : null;
        }

        /// <summary>The seat this connection's player holds at its table, or null.</summary>
        static RummySeat MySeat(RummyConnection connection) => connection.Table?.Seated.FirstOrDefault(s => s.Player == connection.Player);

        static List<int> Cards(string field) => field.Split(new[] { ',', ':' }, StringSplitOptions.RemoveEmptyEntries).Select(c => int.Parse(c, Inv)).ToList();
        #endregion

        #region Join and seats
        // JOINTBL|{email}|{TableID}|{GameID}|{MoneyType}|{ip, or the TournamentId for GameID 17}
        void JoinTable(RummyConnection connection, string[] f)
        {
            connection.UserName = f[1];
            connection.Player = State.FindPlayer(f[1]) ?? State.Players.FirstOrDefault(p => string.Equals(p.Email, f[1], StringComparison.OrdinalIgnoreCase));
            int tableId = int.Parse(f[2], Inv);
            var table = f.ElementAtOrDefault(3) == "17" ? TourneyTable(connection, tableId, f.ElementAtOrDefault(5)) : GetRummyTable(tableId);
            if (table == null)
                return;
            connection.Table?.Connections.Remove(connection);
            connection.Table = table;
            table.Connections.Add(connection);
            Write("rummy JOINTBL " + f[1] + " table " + table.TableID);
            foreach (var seat in table.Seats)
                connection.Send(Details(seat));
            var mine = MySeat(connection);
            if (mine != null)
            {
                mine.Connection = connection;
                connection.Send("SETMYASEATNUMBER|" + mine.SeatNo);
                if (table.GameID == "17")
                    MaybeStartRound(table);
            }
            if (table.RoundRunning)
            {
                connection.Send("JOKER|" + table.Joker);
                if (mine != null && mine.InRound)
                    connection.Send("CARDS|" + string.Join(":", mine.Hand));
                connection.Send("OPENDECK|" + string.Join(":", table.OpenDeck));
                connection.Send("TURN|" + table.Turn);
            }
        }

        /// <summary>A tournament's table (GameID 17): only a player joined to that tournament takes
        /// a seat, at its TableId, with the tournament's chips; null for anyone else.</summary>
        RummyTableGame TourneyTable(RummyConnection connection, int tableId, string tournamentId)
        {
            var tourney = State.FindRummyTourney(tournamentId);
            var player = connection.Player;
            if (tourney == null || tourney.TableId != tableId || player == null || !tourney.Joined(player.UserName))
            {
                Write("rummy JOINTBL " + connection.UserName + " table " + tableId + " tournament " + tournamentId + " refused");
                return null;
            }
            var table = GetRummyTable(tableId, tourney.MaxPlayer, moneyType: tourney.MoneyType);
            table.GameID = "17";
            table.TableName = tourney.TableName;
            table.Tourney = tourney;
            var seat = table.Seated.FirstOrDefault(s => s.Player == player) ?? table.Seats.FirstOrDefault(s => s.IsFree);
            if (seat == null || !seat.IsFree)
                return table;
            seat.Player = player;
            seat.Credit = tourney.SeatChips;
            seat.InRound = seat.Dropped = seat.Declared = false;
            player.SeatsTaken++;
            Write("rummy JOINTBL " + player.UserName + " tournament " + tournamentId + " seat " + seat.SeatNo);
            SendAll(table, Details(seat));
            return table;
        }

        // SEATRESERVEDREQ|{email}|{seat}|{TableID}
        void ReserveSeat(RummyConnection connection, string[] f)
        {
            var table = connection.Table;
            var player = connection.Player;
            if (table == null || player == null)
                return;
            var seat = table.Seat(int.Parse(f[2], Inv));
            // A tournament's seats are taken by its JOINTBL only.
            if (seat == null || !seat.IsFree || (seat.ReservedBy != null && seat.ReservedBy != player) || table.Seated.Any(s => s.Player == player) || Balance(table, player) < table.Minlimit || table.GameID == "17")
            {
                Write("rummy SEATRESERVEDREQ " + player.UserName + " seat " + f[2] + " refused");
                if (seat != null)
                    connection.Send(Details(seat));
                return;
            }
            // At a table with authorised buy-in the host lets the player in (AuthorisedBuyinPlayersStatus reserves the seat).
            if (table.IsAuthorisedBuyIn && seat.ReservedBy != player)
            {
                if (table.HostQueue.All(r => r.UserId != player.UserId))
                    table.HostQueue.Add(new AuthorisedRequest { UserId = player.UserId, NickName = player.UserName, SeatNo = seat.SeatNo, MinLimit = table.Minlimit });
                Write("rummy SEATRESERVEDREQ " + player.UserName + " seat " + seat.SeatNo + " queued for the host");
                return;
            }
            // Any game but Points asks for the buy-in; the seat is held for the player until LOGIN or UNRESERVE.
            if (table.GameID != "12")
            {
                seat.ReservedBy = player;
                Write("rummy SEATRESERVEDREQ " + player.UserName + " seat " + seat.SeatNo + " reserved");
                connection.Send(string.Format(Inv, "CUSTOMCREDIT|{0}|{1}|{2}|{3}", seat.SeatNo, table.Minlimit, table.Maxlimit, Balance(table, player)));
                return;
            }
            double credit = Math.Min(table.Maxlimit, Balance(table, player));
            Write("rummy SEATRESERVEDREQ " + player.UserName + " seat " + seat.SeatNo + " credit " + credit.ToString(Inv));
            TakeSeat(connection, seat, credit);
        }

        void TakeSeat(RummyConnection connection, RummySeat seat, double credit)
        {
            var table = connection.Table;
            var player = connection.Player;
            AddBalance(table, player, -credit);
            seat.Player = player;
            seat.Connection = connection;
            seat.Credit = credit;
            seat.ReservedBy = null;
            seat.InRound = seat.Dropped = seat.Declared = false;
            player.SeatsTaken++;
            connection.Send("SETMYASEATNUMBER|" + seat.SeatNo);
            SendAll(table, Details(seat));
            SendBalance(player);
            MaybeStartRound(table);
        }

        /// <summary>The seat the command's field names, held for this connection's player, or null.</summary>
        static RummySeat Reserved(RummyConnection connection, string seatField) =>
            int.TryParse(seatField, out int seatNo) && connection.Table?.Seat(seatNo) is RummySeat seat && seat.IsFree && seat.ReservedBy == connection.Player ? seat : null;

        // LOGIN|{email}|{seat}|{GameID}|{TableID}|{amount}|{MoneyType}: the buy-in for the reserved seat.
        void Login(RummyConnection connection, string[] f)
        {
            var table = connection.Table;
            var seat = Reserved(connection, f.ElementAtOrDefault(2));
            double amount = double.TryParse(f.ElementAtOrDefault(5), NumberStyles.Any, Inv, out double a) ? a : 0;
            if (seat == null || amount < table.Minlimit || amount > table.Maxlimit || amount > Balance(table, connection.Player))
            {
                Write("rummy LOGIN " + connection.UserName + " seat " + f.ElementAtOrDefault(2) + " " + f.ElementAtOrDefault(5) + " refused");
                return;
            }
            Write("rummy LOGIN " + connection.UserName + " seat " + seat.SeatNo + " credit " + amount.ToString(Inv));
            TakeSeat(connection, seat, amount);
        }

        // UNRESERVE|{email}|{seat}: the buy-in cancelled.
        void Unreserve(RummyConnection connection, string[] f)
        {
            var seat = Reserved(connection, f.ElementAtOrDefault(2));
            if (seat == null)
            {
                Write("rummy UNRESERVE " + connection.UserName + " seat " + f.ElementAtOrDefault(2) + " refused");
                return;
            }
            seat.ReservedBy = null;
            Write("rummy UNRESERVE " + connection.UserName + " seat " + seat.SeatNo);
            SendAll(connection.Table, Details(seat));
        }

        // RELOADCREDIT|{email}|{amount}|{TableID}|BACK|{email}|{TableID}: the seated player's top-up,
        // from the balance if it covers it.
        void ReloadCredit(RummyConnection connection, string[] f)
        {
            var table = connection.Table;
            var seat = MySeat(connection);
            double amount = double.TryParse(f.ElementAtOrDefault(2), NumberStyles.Any, Inv, out double a) ? a : 0;
            if (seat == null || amount <= 0 || amount > Balance(table, seat.Player))
            {
                Write("rummy RELOADCREDIT " + connection.UserName + " " + f.ElementAtOrDefault(2) + " refused");
                return;
            }
            AddBalance(table, seat.Player, -amount);
            seat.Credit += amount;
            Write("rummy RELOADCREDIT " + connection.UserName + " " + amount.ToString(Inv));
            SendAll(table, Details(seat));
            SendBalance(seat.Player);
        }

        // LOGGEDOUTPLAYER|{email}
        void LoggedOut(RummyConnection connection, string[] f)
        {
            var table = connection.Table;
            if (table == null)
                return;
            table.Connections.Remove(connection);
            connection.Table = null;
            foreach (var held in table.Seats.Where(s => s.ReservedBy == connection.Player))
                held.ReservedBy = null;
            var seat = table.Seated.FirstOrDefault(s => s.Player == connection.Player);
            if (seat == null)
                return;
            if (table.RoundRunning && seat.InRound && !seat.Dropped && !seat.Declared)
                DropSeat(table, seat);
            var player = seat.Player;
            // A tournament's chips are not money.
            if (table.GameID != "17")
                AddBalance(table, player, seat.Credit);
            Write("rummy LOGGEDOUTPLAYER " + player.UserName + " returns " + seat.Credit.ToString(Inv));
            seat.Player = null;
            seat.Connection = null;
            seat.Credit = 0;
            seat.InRound = false;
            SendAll(table, Details(seat));
            SendBalance(player);
        }

        // CHAT|{text}|{seat}
        void Chat(RummyConnection connection, string[] f)
        {
            if (connection.Table != null)
                SendAll(connection.Table, "CHAT|" + connection.UserName + ">" + f.ElementAtOrDefault(1) + "|" + f.ElementAtOrDefault(2));
        }

        // EMOJI|{email}|{target seat}|{emoji}: to the table with the sender's seat after it.
        void Emoji(RummyConnection connection, string[] f)
        {
            var mine = MySeat(connection);
            if (mine == null || f.Length < 4)
            {
                Write("rummy EMOJI " + connection.UserName + " refused");
                return;
            }
            Write("rummy EMOJI " + connection.UserName + " " + f[3] + " to seat " + f[2]);
            SendAll(connection.Table, string.Format("EMOJI|{0}|{1}|{2}|{3}", f[1], f[2], f[3], mine.SeatNo));
        }
        #endregion

        #region The round
        void MaybeStartRound(RummyTableGame table)
        {
            if (table.RoundRunning || table.Starting || table.Seated.Count(s => s.Credit > 0) < 2)
                return;
            table.Starting = true;
            table.HandNumber++;
            int countdown = State.Rummy.CountdownMs;
            SendAll(table, string.Format(Inv, "ROUNDSTART|{0}|{1}", countdown, table.HandNumber));
            Write("rummy ROUNDSTART table " + table.TableID + " hand " + table.HandNumber);
            long hand = table.HandNumber;
            Task.Delay(countdown).ContinueWith(_ =>
            {
                lock (State.Lock)
                {
                    if (table.Starting && table.HandNumber == hand && !stopping.IsCancellationRequested)
                        Deal(table);
                }
            });
        }

        List<int> ShuffledDeck()
        {
            var deck = Enumerable.Range(0, 52).Concat(Enumerable.Range(0, 52)).Concat(new[] { 52, 52 }).ToList();
            var random = State.Rummy.Seed.HasValue ? new Random(State.Rummy.Seed.Value) : new Random();
            for (int i = deck.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                (deck[i], deck[j]) = (deck[j], deck[i]);
            }
            // The cut joker is a card of 0..51: put the first such card on top.
            int cut = deck.FindIndex(c => c < 52);
            (deck[0], deck[cut]) = (deck[cut], deck[0]);
            return deck;
        }

        /// <summary>Fixes the next round's deal from "c1,c2,...": these cards in RummyOptions.Deal's
        /// order, then the rest of the two packs shuffled.</summary>
        public void SetDeal(string cards)
        {
            lock (State.Lock)
            {
                var rest = ShuffledDeck();
                var deal = cards.Split(',').Select(c => int.TryParse(c.Trim(), out int card) ? card : -1).ToList();
                if (!deal.All(rest.Remove))
                {
                    Write("rummy deal " + cards + " refused: not cards of the two packs");
                    return;
                }
                State.Rummy.Deal = deal.Concat(rest).ToList();
                Write("rummy next deal " + string.Join(",", deal));
            }
        }

        void Deal(RummyTableGame table)
        {
            table.Starting = false;
            var players = table.Seated.Where(s => s.Credit > 0).ToList();
            if (players.Count < 2)
                return;
            var deck = State.Rummy.Deal ?? ShuffledDeck();
            State.Rummy.Deal = null;
            int next = 0;
            table.Joker = deck[next++];
            table.Pot = 0;
            table.Finisher = 0;
            table.FinishCard = -1;
            SendAll(table, "JOKER|" + table.Joker);
            foreach (var seat in players)
            {
                seat.InRound = true;
                seat.Dropped = seat.Declared = seat.Drawn = seat.DrewThisRound = false;
                seat.Points = 0;
                seat.Amount = 0;
                seat.Hand.Clear();
                seat.Hand.AddRange(deck.Skip(next).Take(13));
                next += 13;
                seat.Player.HandsDealt++;
                seat.Groups = new List<List<int>> { seat.Hand.ToList() };
                seat.Connection?.Send("CARDS|" + string.Join(":", seat.Hand));
            }
            table.OpenDeck.Clear();
            table.OpenDeck.Add(deck[next++]);
            table.ClosedDeck.Clear();
            table.ClosedDeck.AddRange(deck.Skip(next));
            table.RoundRunning = true;
            SendAll(table, "OPENDECK|" + table.OpenDeck.Last());
            // The first turn goes round the table from round to round.
            var first = players.FirstOrDefault(s => s.SeatNo > table.FirstTurn) ?? players[0];
            table.FirstTurn = first.SeatNo;
            GiveTurn(table, first);
            Write("rummy deal table " + table.TableID + " joker " + table.Joker + " turn " + first.SeatNo);
        }

        void GiveTurn(RummyTableGame table, RummySeat seat)
        {
            table.Turn = seat.SeatNo;
            seat.Drawn = false;
            SendAll(table, "TURN|" + seat.SeatNo);
        }

        void NextTurn(RummyTableGame table)
        {
            var active = table.Active.ToList();
            if (active.Count == 0)
                return;
            var next = active.FirstOrDefault(s => s.SeatNo > table.Turn) ?? active[0];
            GiveTurn(table, next);
        }

        // REQCARD|{seat}|{C|O}
        void RequestCard(RummyConnection connection, string[] f)
        {
            var table = connection.Table;
            var seat = SeatOf(connection, f[1]);
            if (seat == null || !table.RoundRunning || table.Turn != seat.SeatNo || seat.Drawn || seat.Hand.Count != 13 || table.Finisher != 0)
            {
                Write("rummy REQCARD seat " + f[1] + " refused");
                return;
            }
            int card;
            if (f[2] == "O")
            {
                card = table.OpenDeck.Last();
                if (RummyRules.IsWild(card, table.JokerRank))
                {
                    Write("rummy REQCARD seat " + f[1] + " refused: joker on the open deck");
                    return;
                }
                table.OpenDeck.RemoveAt(table.OpenDeck.Count - 1);
            }
            else
            {
                if (table.ClosedDeck.Count == 0)
                {
                    // The open deck but its top card becomes the closed deck.
                    var top = table.OpenDeck.Last();
                    table.ClosedDeck.AddRange(table.OpenDeck.Take(table.OpenDeck.Count - 1));
                    table.OpenDeck.Clear();
                    table.OpenDeck.Add(top);
                }
                card = table.ClosedDeck[0];
                table.ClosedDeck.RemoveAt(0);
            }
            seat.Hand.Add(card);
            seat.Drawn = seat.DrewThisRound = true;
            seat.PreFinishCard = -1;
            foreach (var other in table.Connections.ToList())
                other.Send(string.Format("RESPCARD|{0}|{1}|{2}", seat.SeatNo, f[2], other == connection || f[2] == "O" ? card.ToString(Inv) : ""));
        }

        // THROWNCARD|{seat}|{card}
        void ThrowCard(RummyConnection connection, string[] f)
        {
            var table = connection.Table;
            var seat = SeatOf(connection, f[1]);
            if (seat == null || !table.RoundRunning || table.Turn != seat.SeatNo || !seat.Drawn || !int.TryParse(f[2], out int card) || !seat.Hand.Remove(card))
            {
                Write("rummy THROWNCARD seat " + f[1] + " refused");
                return;
            }
            table.OpenDeck.Add(card);
            foreach (var group in seat.Groups)
                if (group.Remove(card))
                    break;
            SendAll(table, "THROWNCARD|" + seat.SeatNo + "|" + card);
            NextTurn(table);
        }

        /// <summary>GROUP: the player's grouping is kept only if it holds exactly the hand.</summary>
        void KeepGroups(RummyConnection connection, RummySeat seat, IEnumerable<string> groupFields)
        {
            if (seat == null)
                return;
            bool finishing = false;
            try
            {
                var groups = groupFields.Where(g => g.Length > 0).Select(Cards).Where(g => g.Count > 0).ToList();
                var cards = groups.SelectMany(g => g).ToList();
                if (SameCards(cards, seat.Hand))
                    seat.Groups = groups;
                // After PREFINISHED the hand is grouped without the card that finishes it.
                else if (finishing = seat.PreFinishCard >= 0 && SameCards(cards.Append(seat.PreFinishCard), seat.Hand))
                    seat.Groups = groups.Append(new List<int> { seat.PreFinishCard }).ToList();
                else
                    Write("rummy GROUP seat " + seat.SeatNo + " not the hand, ignored");
            }
            catch (FormatException)
            {
                Write("rummy GROUP seat " + seat.SeatNo + " unreadable, ignored");
            }
            // The sender gets its kept groups back (GROUP|c,c,c|c,c|...) while it plays the round,
            // but not those sent with a finish, whose answer would clear the finisher's buttons.
            if (connection.Table is { RoundRunning: true, Finisher: 0 } && seat.InRound && !seat.Dropped && !finishing)
                connection.Send("GROUP|" + string.Join("|", seat.Groups.Select(g => string.Join(",", g))));
        }

        static bool SameCards(IEnumerable<int> a, IEnumerable<int> b) => a.OrderBy(c => c).SequenceEqual(b.OrderBy(c => c));

        // PREFINISHED|{seat}|{card}: the card the player is about to finish with.
        void PreFinished(RummyConnection connection, string[] f)
        {
            var seat = SeatOf(connection, f[1]);
            if (seat != null && int.TryParse(f[2], out int card) && seat.Hand.Count == 14 && seat.Hand.Contains(card))
                seat.PreFinishCard = card;
            Write("rummy PREFINISHED seat " + f[1] + " card " + f[2]);
        }

        // FINISHED|{seat}|{card}
        void Finished(RummyConnection connection, string[] f)
        {
            var table = connection.Table;
            var seat = SeatOf(connection, f[1]);
            if (seat == null || !table.RoundRunning || table.Turn != seat.SeatNo || table.Finisher != 0 || seat.Hand.Count != 14 || !int.TryParse(f[2], out int card) || !seat.Hand.Remove(card))
            {
                Write("rummy FINISHED seat " + f[1] + " refused");
                return;
            }
            table.Finisher = seat.SeatNo;
            table.FinishCard = card;
            seat.PreFinishCard = -1;
            foreach (var group in seat.Groups)
                if (group.Remove(card))
                    break;
            seat.Groups.RemoveAll(g => g.Count == 0);
            Write("rummy FINISHED seat " + seat.SeatNo + " card " + card);
        }

        // DECLARE|{seat}|{points}|{c,c,c|c,c|...}
        void Declare(RummyConnection connection, string[] f)
        {
            var table = connection.Table;
            var seat = SeatOf(connection, f[1]);
            if (seat == null || !table.RoundRunning || table.Finisher == 0 || !seat.InRound || seat.Dropped || seat.Declared)
            {
                Write("rummy DECLARE seat " + f[1] + " refused");
                return;
            }
            KeepGroups(connection, seat, f.Skip(3));
            if (!SameCards(seat.Groups.SelectMany(g => g), seat.Hand))
                seat.Groups = new List<List<int>> { seat.Hand.ToList() };
            var finisher = table.Seat(table.Finisher);
            if (seat == finisher && !finisher.Declared)
            {
                if (!RummyRules.IsValidHand(seat.Groups, table.JokerRank))
                {
                    // A wrong declaration scores 80 and ends the round; the best of the others wins.
                    Write("rummy DECLARE seat " + seat.SeatNo + " wrong");
                    seat.Declared = true;
                    Charge(table, seat, 80);
                    var others = table.Active.Where(s => s != seat).ToList();
                    foreach (var other in others)
                        other.Points = RummyRules.HandPoints(other.Groups, table.JokerRank);
                    var winner = others.OrderBy(s => s.Points).ThenBy(s => s.SeatNo).First();
                    foreach (var other in others)
                        other.Points = 0;
                    EndRound(table, winner);
                    return;
                }
                seat.Declared = true;
                seat.Points = 0;
                Write("rummy DECLARE seat " + seat.SeatNo + " valid");
                foreach (var other in table.Seated.Where(s => s.InRound))
                {
                    bool declared = other == seat || other.Dropped;
                    other.Connection?.Send(string.Format("ARRANGECARDS|{0}|{1}|{2}|{3}", seat.SeatNo, table.FinishCard, seat.Player.UserName, declared ? "True" : "False"));
                }
                foreach (var watcher in table.Connections.Where(c => !table.Seated.Any(s => s.Connection == c)).ToList())
                    watcher.Send(string.Format("ARRANGECARDS|{0}|{1}|{2}|True", seat.SeatNo, table.FinishCard, seat.Player.UserName));
            }
            else if (finisher.Declared)
            {
                seat.Declared = true;
                Charge(table, seat, RummyRules.HandPoints(seat.Groups, table.JokerRank));
                Write("rummy DECLARE seat " + seat.SeatNo + " points " + seat.Points);
                connection.Send(string.Format("ARRANGECARDS|{0}|{1}|{2}|True", finisher.SeatNo, table.FinishCard, finisher.Player.UserName));
            }
            else
            {
                Write("rummy DECLARE seat " + f[1] + " before the finisher, refused");
                return;
            }
            if (table.Active.All(s => s.Declared))
                EndRound(table, finisher);
        }

        // DROP|{seat}|{groups}
        void Drop(RummyConnection connection, string[] f)
        {
            var table = connection.Table;
            var seat = SeatOf(connection, f[1]);
            if (seat == null || !table.RoundRunning || !seat.InRound || seat.Dropped || seat.Declared)
            {
                Write("rummy DROP seat " + f[1] + " refused");
                return;
            }
            DropSeat(table, seat);
        }

        /// <summary>20 points before the player's first draw, 40 after; one player left wins.</summary>
        void DropSeat(RummyTableGame table, RummySeat seat)
        {
            seat.Dropped = true;
            Charge(table, seat, seat.DrewThisRound ? 40 : 20);
            Write("rummy DROP seat " + seat.SeatNo + " points " + seat.Points);
            var active = table.Active.ToList();
            if (active.Count == 1)
            {
                EndRound(table, active[0]);
                return;
            }
            if (table.Turn == seat.SeatNo)
            {
                // A drawn card goes back to the open deck.
                if (seat.Hand.Count == 14)
                {
                    int card = seat.Hand.Last();
                    seat.Hand.RemoveAt(13);
                    table.OpenDeck.Add(card);
                    SendAll(table, "THROWNCARD|" + seat.SeatNo + "|" + card);
                }
                NextTurn(table);
            }
        }

        /// <summary>A loser pays points × PointValue (at most his table credit) into the pot.</summary>
        void Charge(RummyTableGame table, RummySeat seat, int points)
        {
            seat.Points = Math.Min(points, 80);
            double amount = Math.Min(seat.Credit, Math.Round(seat.Points * table.PointValue, 2));
            seat.Credit = Math.Round(seat.Credit - amount, 2);
            seat.Amount = -amount;
            table.Pot += amount;
        }

        void EndRound(RummyTableGame table, RummySeat winner)
        {
            table.RoundRunning = false;
            winner.Points = 0;
            winner.Amount = table.Pot;
            winner.Credit = Math.Round(winner.Credit + table.Pot, 2);
            winner.Player.HandsWon++;
            Write("rummy round won by seat " + winner.SeatNo + " amount " + table.Pot.ToString(Inv));
            var players = table.Seats.Where(s => s.InRound && !s.IsFree).ToList();
            // A real-money round (not a tournament's chips) adds each player's stake, the 80 points
            // at most that a loser pays, to his Wager.
            if (table.MoneyType == "R" && table.GameID != "17")
                foreach (var seat in players)
                    seat.Player.Wager += Math.Round(80 * table.PointValue, 2);
            foreach (var seat in players)
            {
                var groups = seat.Groups.Count > 0 ? seat.Groups : new List<List<int>> { seat.Hand };
                SendAll(table, string.Format(Inv, "RUMMY|{0}|{1}|{2}|{3}|{4}", seat.SeatNo, seat.Player.UserName, seat.Points, seat.Amount, string.Join("|", groups.Select(g => string.Join(",", g)))));
            }
            SendAll(table, string.Format(Inv, "WINNERPOINT|{0}|{1}", winner.Amount, winner.SeatNo));
            // At a tournament's table the rejoin flag is cmd[4] and its text cmd[5]: no rejoin, the tournament goes on.
            SendAll(table, string.Format(Inv, "SHOWWINNER|{0}|{1}|N", winner.Player.UserName, winner.Amount) + (table.GameID == "17" ? "|N|" + table.TableName : ""));
            foreach (var seat in table.Seats)
            {
                seat.InRound = false;
                SendAll(table, Details(seat));
            }
            table.Finisher = 0;
            if (table.Tourney != null)
                TourneyOffers(table);
            Task.Delay(State.Rummy.PauseMs).ContinueWith(_ =>
            {
                lock (State.Lock)
                {
                    if (!stopping.IsCancellationRequested)
                        MaybeStartRound(table);
                }
            });
        }

        /// <summary>After a hand at a tournament's table: a rebuy to each player whose chips are below
        /// the tournament's entry chips, and, once, a deal to all when two players are left.</summary>
        void TourneyOffers(RummyTableGame table)
        {
            var tourney = table.Tourney;
            const int seconds = 30;
            // REBUY|{seconds}|{balance}|{fee}|{chips}|{rebuys so far}|{two rebuys allowed}
            foreach (var seat in table.Seated.Where(s => s.Credit < tourney.SeatChips))
            {
                double balance = Balance(table, seat.Player);
                seat.Connection?.Send(string.Format(Inv, "REBUY|{0}|{1}|{2}|{3}|{4}|{5}", seconds, balance, tourney.EntryFee, tourney.SeatChips, seat.Rebuys, balance >= 2 * tourney.EntryFee));
            }
            var left = table.Seated.Where(s => s.Credit > 0).ToList();
            if (left.Count != 2 || table.DealOffered)
                return;
            table.DealOffered = true;
            // The first two prizes shared by the chips (ICM for two players).
            double Prize(string rank) => tourney.Prizes.Where(p => (string)p["Rank"] == rank).Select(p => double.Parse((string)p["PrizeValue"], Inv)).FirstOrDefault();
            double first = Prize("1"), second = Prize("2"), chips = left.Sum(s => s.Credit);
            // ICMDEAL|{seconds}|{elapsed}|1]{name}-{payout}|2]{name}-{payout}
            SendAll(table, string.Format(Inv, "ICMDEAL|{0}|0|", seconds) + string.Join("|", left.Select((s, i) => string.Format(Inv, "{0}]{1}-{2}", i + 1, s.Player.UserName, Math.Round(second + (first - second) * s.Credit / chips, 2)))));
            Write("rummy ICMDEAL table " + table.TableID);
        }

        // REBUYOK|Y|1 or REBUYOK|Y|2: that many times the tournament's chips, each for its fee from the balance.
        void Rebuy(RummyConnection connection, string[] f)
        {
            var table = connection.Table;
            var seat = MySeat(connection);
            var tourney = table?.Tourney;
            int times = int.TryParse(f.Last(), out int n) ? n : 0;
            if (seat == null || tourney == null || times < 1 || times > 2 || seat.Credit >= tourney.SeatChips || Balance(table, seat.Player) < times * tourney.EntryFee)
            {
                Write("rummy " + f[0] + " " + connection.UserName + " refused");
                return;
            }
            AddBalance(table, seat.Player, -times * tourney.EntryFee);
            seat.Credit += times * tourney.SeatChips;
            seat.Rebuys += times;
            Write("rummy " + f[0] + " " + connection.UserName + " chips " + seat.Credit.ToString(Inv));
            SendAll(table, Details(seat));
            SendBalance(seat.Player);
        }

        // ICMACCEPT|true or ICMDECLINED|false|ICM|false: the answer to the deal, kept and told to the table.
        void DealAnswer(RummyConnection connection, string[] f)
        {
            var table = connection.Table;
            var seat = MySeat(connection);
            if (seat == null || table.Tourney == null)
            {
                Write("rummy " + f[0] + " " + connection.UserName + " refused");
                return;
            }
            bool accept = f[0] == "ICMACCEPT";
            table.DealAnswers[seat.Player.UserName] = accept;
            Write("rummy " + f[0] + " " + seat.Player.UserName);
            // ICMACCEPT|{name}|{players ready to deal} or ICMDECLINED|{name}
            SendAll(table, accept ? "ICMACCEPT|" + seat.Player.UserName + "|" + table.DealAnswers.Count(d => d.Value) : "ICMDECLINED|" + seat.Player.UserName);
        }
        #endregion
    }

    /// <summary>The rules: card n has suit n/13 and rank n%13 (0 the ace); 52 and every card of
    /// the joker's rank are wild.</summary>
    public static class RummyRules
    {
        public static bool IsWild(int card, int jokerRank) => card == 52 || card % 13 == jokerRank;

        public static int CardValue(int card, int jokerRank)
        {
            if (IsWild(card, jokerRank))
                return 0;
            int rank = card % 13;
            return rank == 0 || rank >= 10 ? 10 : rank + 1;
        }

        /// <summary>3-4 cards of one rank, all in distinct suits.</summary>
        public static bool IsSet(List<int> cards, int jokerRank)
        {
            if (cards.Count < 3 || cards.Count > 4)
                return false;
            var naturals = cards.Where(c => !IsWild(c, jokerRank)).ToList();
            return naturals.Select(c => c % 13).Distinct().Count() <= 1 && naturals.Select(c => c / 13).Distinct().Count() == naturals.Count;
        }

        /// <summary>3 or more cards of one suit in sequence, the ace low or after K; wild cards
        /// fill gaps unless the run must be pure.</summary>
        public static bool IsRun(List<int> cards, int jokerRank, bool allowWild)
        {
            if (cards.Count < 3 || cards.Count > 13)
                return false;
            var naturals = allowWild ? cards.Where(c => !IsWild(c, jokerRank)).ToList() : cards.ToList();
            int wilds = cards.Count - naturals.Count;
            if (naturals.Any(c => c == 52) || naturals.Select(c => c / 13).Distinct().Count() > 1)
                return false;
            if (naturals.Count == 0)
                return true;
            foreach (bool aceHigh in new[] { false, true })
            {
                var ranks = naturals.Select(c => aceHigh && c % 13 == 0 ? 13 : c % 13).ToList();
                if (ranks.Distinct().Count() != ranks.Count)
                    continue;
                if (ranks.Max() - ranks.Min() + 1 - ranks.Count <= wilds)
                    return true;
            }
            return false;
        }

        /// <summary>Only sets and runs, at least 2 runs, one of them pure.</summary>
        public static bool IsValidHand(List<List<int>> groups, int jokerRank) =>
            groups.All(g => IsRun(g, jokerRank, true) || IsSet(g, jokerRank))
            && groups.Count(g => IsRun(g, jokerRank, true)) >= 2
            && groups.Any(g => IsRun(g, jokerRank, false));

        /// <summary>The cards outside valid groups, or all of them with no pure run; at most 80.</summary>
        public static int HandPoints(List<List<int>> groups, int jokerRank)
        {
            bool pureRun = groups.Any(g => IsRun(g, jokerRank, false));
            int points = 0;
            foreach (var group in groups)
                if (!pureRun || !(IsRun(group, jokerRank, true) || IsSet(group, jokerRank)))
                    points += group.Sum(c => CardValue(c, jokerRank));
            return Math.Min(points, 80);
        }
    }

    /// <summary>One client on the rummy table socket.</summary>
    public class RummyConnection : TextConnection
    {
        public RummyTableGame Table { get; set; }

        public RummyConnection(TcpClient tcp) : base(tcp, "!")
        {
        }
    }
}
