namespace CallaLio.Models
{
    /// <summary>A row of a rummy tournament's Details tab.</summary>
    public class RummyTourneyDetailsList
    {
        public string ColumnName { get; set; }
        public string ColumnData { get; set; }
    }
}
