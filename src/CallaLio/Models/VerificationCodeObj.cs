namespace CallaLio.Models
{
    /// <summary>
    /// The PasswordForget request: a verification code by e-mail.
    /// </summary>
    public class VerificationCodeObj
    {
        public int SkinId { get; set; }
        public string Email { get; set; }
        public string Type { get; set; }
        public bool IsSendMail { get; set; }
    }
}
