namespace CallaLio.Models
{
    /// <summary>
    /// The VerificationCodeCheck reply: "N" flags say why a code is refused.
    /// </summary>
    public class ValidVerificationCode
    {
        public string MainActive { get; set; }
        public string ExpActive { get; set; }
        public string UseActive { get; set; }
        public string ValidActive { get; set; }
    }
}
