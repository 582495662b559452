using System.Threading.Tasks;

namespace CallaLio.Models
{
    /// <summary>
    /// A table command for the table's views: the seat, the command and its fields.
    /// </summary>
    public delegate Task NotifyChildDelegate(CmdEventArgs e);
}
