namespace CallaLio.Models
{
    /// <summary>
    /// One feedback message; also SendFeedBack's request.
    /// </summary>
    public class FeedBackDetails
    {
        public long UserId { get; set; }
        public string FeedbackTypeDetail { get; set; }
        public string Message { get; set; }
        public string FeedbackDate { get; set; }
    }
}
