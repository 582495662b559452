namespace CallaLio.Models
{
    /// <summary>A line in the chat's Dealer tab: a dealer message or a player's chat.</summary>
    public class AdminMessage
    {
        public string TimeNPlayerName { get; set; }
        public string Text { get; set; }
        public string AdminText { get; set; }
        public bool IsAdminMessage { get; set; }
        public string MessageColor { get; set; }
        public string AdminMessageFontSize { get; set; }
    }
}
