namespace CallaLio.Models
{
    /// <summary>
    /// The VerifyReferCode request.
    /// </summary>
    public class VerifyReferId
    {
        public int SkinId { get; set; }
        public string UserRefreId { get; set; }
    }
}
