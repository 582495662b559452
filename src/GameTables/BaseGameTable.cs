using CallaLio.Models;

namespace CallaLio.Views.GameTables
{
    /// <summary>
    /// Relays a table's commands to the controls on it (the seats and the panels).
    /// </summary>
    public class BaseGameTable
    {
        public int TableID;
        public string TableName;
        public event NotifyChildDelegate UpdatePlayerControl;

        public BaseGameTable(int tableId, string tableName)
        {
            TableID = tableId;
            TableName = tableName;
        }

        public void NotifyPlayerControl(int seatNo, string command, string[] details)
        {
            UpdatePlayerControl?.Invoke(new CmdEventArgs(seatNo, command, details));
        }
    }
}
