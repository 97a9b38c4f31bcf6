namespace RalriBex.Models
{
    /// <summary>The answer of the GetRewardDetails API: the rewards page shown from the gift icon.</summary>
    public class RewardDetails
    {
        public string Title { get; set; }
        public string PageLink { get; set; }
        public int Version { get; set; }
    }
}
