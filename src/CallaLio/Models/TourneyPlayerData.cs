/*
 * Describes one row of a running tournament's player list. Only Chips is numeric and all the other
 * fields are strings, with IsBounty kept as a separate flag beside the Bounty text.
 */
namespace CallaLio.Models
{
    /// <summary>A player of a running tournament, ranked by chips.</summary>
    public class TourneyPlayerData
    {
        public string Sr { get; set; }
        public string Players { get; set; }
        public double Chips { get; set; }
        public string TicketPayout { get; set; }
        public string ShowTableId { get; set; }
        public string Bounty { get; set; }
        public bool IsBounty { get; set; }
        public string ProfileImageURL { get; set; }
    }
}
