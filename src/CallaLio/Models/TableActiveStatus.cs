namespace CallaLio.Models
{
    /// <summary>The GetTablesGamePlayCheck reply: the player's seats at other tables.</summary>
    public class TableActiveStatus
    {
        public int table_user_count { get; set; }
    }
}
