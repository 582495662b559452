using System.Collections.Generic;

namespace CallaLio.Models
{
    /// <summary>The GetLobbyTables reply: the poker ring tables that match the lobby filters.</summary>
    public class LobbyTables
    {
        public List<RingGameTable> RingGameTables { get; set; }
    }
}
