namespace CallaLio.Models
{
    /// <summary>A chat message in the Player tab.</summary>
    public class Message
    {
        public string Text { get; set; }
        /// <summary>From another player (false: the player's own).</summary>
        public bool IsIncoming { get; set; }
        public string TimeNPlayerName { get; set; }
        public string PlayerAvatar { get; set; }
        public string ChatFontSize { get; set; }
        public string PlayerChatColor { get; set; }
    }
}
