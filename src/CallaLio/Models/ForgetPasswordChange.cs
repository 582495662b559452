namespace CallaLio.Models
{
    /// <summary>
    /// The GetForgotPassword request: a reset link for this user name.
    /// </summary>
    public class ForgetPasswordChange
    {
        public int SkinId { get; set; }
        public string UserName { get; set; }
    }
}
