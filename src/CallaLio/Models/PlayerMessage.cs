namespace CallaLio.Models
{
    /// <summary>A message to the player, listed by the cashier's messages tab.</summary>
    public class PlayerMessage
    {
        public string Subject { get; set; }
        public string Message { get; set; }
        public string MessageDate { get; set; }
    }
}
