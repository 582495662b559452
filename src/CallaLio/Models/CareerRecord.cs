namespace CallaLio.Models
{
    /// <summary>
    /// One session row of the career statistics.
    /// </summary>
    public class CareerRecord
    {
        public string StartDate { get; set; }
        public string Sessionid { get; set; }
        public int HandsCount { get; set; }
        public double Balance { get; set; }
    }
}
