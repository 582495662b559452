namespace CallaLio.Models
{
    /// <summary>
    /// A finished hand in the replayer picker; WinnerCards are comma-separated codes.
    /// </summary>
    public class VisualizerHand
    {
        public int HandID { get; set; }
        public int GameID { get; set; }
        public string Blinds { get; set; }
        public string WinnerName { get; set; }
        public double PotValue { get; set; }
        public string WinnerCards { get; set; }
    }
}
