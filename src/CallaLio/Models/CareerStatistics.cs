using System.Collections.Generic;

namespace CallaLio.Models
{
    /// <summary>
    /// GetCareerStatistics's reply: the figures (percent of hands) and the sessions of one game key.
    /// </summary>
    public class CareerStatistics
    {
        public int VPIP { get; set; }
        public int PFR { get; set; }
        public int WTSD { get; set; }
        public int ThreeBet { get; set; }
        public int CBet { get; set; }
        public List<CareerRecord> Records { get; set; }
    }
}
