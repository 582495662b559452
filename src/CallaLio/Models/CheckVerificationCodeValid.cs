/*
 * Holds four settable request values, a numeric SkinId and three strings, and has no logic.
 */
namespace CallaLio.Models
{
    /// <summary>
    /// The VerificationCodeCheck request.
    /// </summary>
    public class CheckVerificationCodeValid
    {
        public int SkinId { get; set; }
        public string VerficationCode { get; set; }
        public string EmailId { get; set; }
        public string Type { get; set; }
    }
}
