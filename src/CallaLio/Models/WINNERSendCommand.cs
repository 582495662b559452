using System.Threading.Tasks;

namespace CallaLio.Models
{
    /// <summary>
    /// A round-result command of the rummy table (RUMMY, WINNERPOINT, SHOWWINNER, ...), split on "|".
    /// </summary>
    public delegate Task WINNERSendCommand(string[] cmd);
}
