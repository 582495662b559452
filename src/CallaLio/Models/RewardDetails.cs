namespace CallaLio.Models
{
    /// <summary>
    /// The GetRewardDetails reply: the gift popup's title, its page and the rewards version.
    /// </summary>
    public class RewardDetails
    {
        public string Title { get; set; }
        public string PageLink { get; set; }
        public string Version { get; set; }
    }
}
