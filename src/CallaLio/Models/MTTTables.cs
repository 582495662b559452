using System.Collections.Generic;

namespace CallaLio.Models
{
    /// <summary>
    /// The multi-table tournaments of the lobby.
    /// </summary>
    public class MTTTables
    {
        public List<object> Tables { get; set; } = new List<object>();
        /// <summary>The poker tournaments of the lobby (GetAllMTTTables).</summary>
        public List<MTTGameTable> MTTGameTables { get; set; }
    }
}
