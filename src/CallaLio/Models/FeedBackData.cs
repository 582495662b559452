using System.Collections.Generic;

namespace CallaLio.Models
{
    /// <summary>
    /// GetFeedBackList's reply: the player's feedback, newest first.
    /// </summary>
    public class FeedBackData
    {
        public List<FeedBackDetails> ObjFeedBackList { get; set; }
    }
}
