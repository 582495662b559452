namespace CallaLio.Models
{
    /// <summary>
    /// A point on the table, as a translation from the table's centre.
    /// </summary>
    public class PlayerChipCoOrdinates
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
