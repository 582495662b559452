namespace CallaLio.Models
{
    /// <summary>
    /// The request of the rummy tournament detail calls: the tournament and the skin.
    /// </summary>
    public class RummyTourneyDetailsModel
    {
        public string TourId { get; set; }
        public int SkinID { get; set; }
    }
}
