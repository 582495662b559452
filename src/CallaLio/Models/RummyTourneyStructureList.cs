namespace CallaLio.Models
{
    /// <summary>A round of a rummy tournament's Structure tab.</summary>
    public class RummyTourneyStructureList
    {
        public string Round { get; set; }
        public string Duration { get; set; }
        public string Players { get; set; }
        public string Qualifier { get; set; }
    }
}
