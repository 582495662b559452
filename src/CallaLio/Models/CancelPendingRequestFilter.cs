/*
 * Five settable request values: SkinId and RequestId are numbers, the others strings.
 */
namespace CallaLio.Models
{
    public class CancelPendingRequestFilter
    {
        public int SkinId { get; set; }
        public int RequestId { get; set; }
        public string TransactionId { get; set; }
        public string NickName { get; set; }
        public string IPAddress { get; set; }
    }
}
