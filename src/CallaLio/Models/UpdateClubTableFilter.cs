namespace CallaLio.Models
{
    /// <summary>The request of UpdateClubTable: a host's settings for the table.</summary>
    public class UpdateClubTableFilter
    {
        public int SkinId { get; set; }
        public long TableId { get; set; }
        public long GameID { get; set; }
        public bool IsAuthorisedBuyIn { get; set; }
        public bool IsAutoExtension { get; set; }
        public string OperationMode { get; set; }
    }
}
