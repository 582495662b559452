namespace CallaLio.Models
{
    /// <summary>One rummy stake of GetRummyPointsValues: the point value and the entry fee.</summary>
    public class RummyPointsValue
    {
        public double Points { get; set; }
        public double Fees { get; set; }
    }
}
