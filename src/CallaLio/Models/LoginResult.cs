namespace CallaLio.Models
{
    /// <summary>
    /// The PlayerLogin reply: Status "1" and the player, or the server's refusal in Status.
    /// </summary>
    public class LoginResult
    {
        public string Status { get; set; }
        public long UserId { get; set; }
        public string UserEmail { get; set; }
        public double PlayerChip { get; set; }
        public double PlayerPlayChip { get; set; }
        public int VIPChips { get; set; }
        public bool IsEmailVerified { get; set; }
        public bool IsPlayMoneyUser { get; set; }
        public string LobbyIP { get; set; }
        public int LobbyPort { get; set; }
        public bool IS_LEVEL_HIGHER_FROM_REQUIRED { get; set; }
        public string PlayerToken { get; set; }
    }
}
