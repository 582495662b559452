namespace CallaLio.Models
{
    /// <summary>
    /// The OTP requests of sign-up, e-mail binding and the forgot-password mobile path.
    /// </summary>
    public class RegistrationOTP
    {
        public int SkinId { get; set; }
        public long UserId { get; set; }
        public string UserName { get; set; }
        public string UserEmailId { get; set; }
        public string UserMobileNumber { get; set; }
        public string UserOTP { get; set; }
    }
}
