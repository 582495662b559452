using System.Collections.Generic;

namespace CallaLio.Models
{
    /// <summary>The players of a running tournament, as GetTourneyPlayers lists them.</summary>
    public class TourneyPlayersData : List<TourneyPlayerData>
    {
    }
}
