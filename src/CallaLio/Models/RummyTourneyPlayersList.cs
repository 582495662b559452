namespace CallaLio.Models
{
    /// <summary>A joined player of a rummy tournament's Players tab.</summary>
    public class RummyTourneyPlayersList
    {
        public string Position { get; set; }
        public string PlayerName { get; set; }
        public string Status { get; set; }
    }
}
