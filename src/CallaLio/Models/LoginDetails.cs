/*
 * Holds five settable request values. SkinId is the only number, and the rest are strings.
 */
namespace CallaLio.Models
{
    /// <summary>
    /// The PlayerLogin request.
    /// </summary>
    public class LoginDetails
    {
        public int SkinId { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        public string Source { get; set; }
        public string IP { get; set; }
    }
}
