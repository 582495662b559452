namespace CallaLio.Models
{
    /// <summary>One rummy stake of GetRummyPointsValues: the point value and the entry fee.</summary>
    public class RummyPointsValue
    {
        public string Points { get; set; }
        public string Fees { get; set; }
    }
}
