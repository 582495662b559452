// The stand-in for the game's server (not a product): the rummy tables it keeps.
namespace GameServer
{
    /// <summary>A seat of a rummy table: its player and table credit, and the player's round.</summary>
    public class RummySeat
    {
        public int SeatNo { get; set; }
        public Player Player { get; set; }
        public RummyConnection Connection { get; set; }
        public double Credit { get; set; }
        public bool InRound { get; set; }
        public bool Dropped { get; set; }
        public bool Declared { get; set; }
        /// <summary>Drew a card this turn; DrewThisRound: drew at least once this round.</summary>
        public bool Drawn { get; set; }
        public bool DrewThisRound { get; set; }
        public List<int> Hand { get; } = new List<int>();
        /// <summary>The player's grouping of the hand, kept only when it holds exactly the hand.</summary>
        public List<List<int>> Groups { get; set; } = new List<List<int>>();
        public int Points { get; set; }
        public double Amount { get; set; }
        /// <summary>The card named by PREFINISHED, or -1.</summary>
        public int PreFinishCard { get; set; } = -1;
        /// <summary>The player the free seat is held for while they choose their buy-in.</summary>
        public Player ReservedBy { get; set; }
        /// <summary>At a tournament's table: the rebuys taken.</summary>
        public int Rebuys { get; set; }
        public bool IsFree => Player == null;
    }

    /// <summary>A rummy table and the round that runs on it.</summary>
    public class RummyTableGame
    {
        public int TableID { get; set; }
        public string TableName { get; set; }
        public string GameID { get; set; } = "12";
        public string MoneyType { get; set; } = "R";
        public int MaxPlayers { get; set; } = 6;
        public double Minlimit { get; set; }
        public double Maxlimit { get; set; }
        public double PointValue { get; set; }
        public RummySeat[] Seats { get; set; }
        public List<RummyConnection> Connections { get; } = new List<RummyConnection>();

        public bool RoundRunning { get; set; }
        /// <summary>Between ROUNDSTART and the deal.</summary>
        public bool Starting { get; set; }
        public long HandNumber { get; set; } = 1000;
        public int Joker { get; set; }
        public int JokerRank => Joker % 13;
        public List<int> ClosedDeck { get; } = new List<int>();
        public List<int> OpenDeck { get; } = new List<int>();
        public int Turn { get; set; }
        public int FirstTurn { get; set; }
        public int Finisher { get; set; }
        public int FinishCard { get; set; } = -1;
        /// <summary>What the losers of the round have paid so far.</summary>
        public double Pot { get; set; }
        /// <summary>The tournament played at this table (GameID 17), its deal offered once and the answers by player.</summary>
        public RummyTourney Tourney { get; set; }
        public bool DealOffered { get; set; }
        public Dictionary<string, bool> DealAnswers { get; } = new Dictionary<string, bool>();
        /// <summary>The host's settings, and the buy-in requests waiting for the host.</summary>
        public bool IsAuthorisedBuyIn { get; set; }
        public bool IsAutoExtension { get; set; }
        public List<AuthorisedRequest> HostQueue { get; } = new List<AuthorisedRequest>();

        public IEnumerable<RummySeat> Seated => Seats.Where(s => !s.IsFree);
        public IEnumerable<RummySeat> Active => Seats.Where(s => !s.IsFree && s.InRound && !s.Dropped);
        public RummySeat Seat(int seatNo) => seatNo >= 1 && seatNo <= MaxPlayers ? Seats[seatNo - 1] : null;
    }

    public partial class Player
    {
        /// <summary>The rummy counts the table's profiles show: hands dealt, seats taken, hands won.</summary>
        public int HandsDealt { get; set; }
        public int SeatsTaken { get; set; }
        public int HandsWon { get; set; }
    }

    /// <summary>Settings of the rummy tables that tests may set.</summary>
    public class RummyOptions
    {
        /// <summary>The shuffle's seed; null shuffles at random.</summary>
        public int? Seed { get; set; }
        /// <summary>A fixed deal, top first: the cut joker, 13 cards for each player in seat order,
        /// the open card, then the closed deck. Used for the next round only.</summary>
        public List<int> Deal { get; set; }
        /// <summary>From ROUNDSTART to the deal.</summary>
        public int CountdownMs { get; set; } = 10000;
        /// <summary>From the scores to the next ROUNDSTART.</summary>
        public int PauseMs { get; set; } = 8000;
    }

    public partial class ServerState
    {
        public Dictionary<int, RummyTableGame> RummyTables { get; } = new Dictionary<int, RummyTableGame>();
        public RummyOptions Rummy { get; } = new RummyOptions();
    }
}
