using System.Collections.Generic;

namespace RalriBex.Models
{
    /// <summary>The answer of the BindFeedBackList API: the player's feedback records.</summary>
    public class FeedBackData
    {
        public List<FeedBackDetails> ObjFeedBackList { get; set; }
    }

    public class FeedBackDetails
    {
        /// <summary>The kind of feedback, shown as the record's header.</summary>
        public string FeedbackTypeDetail { get; set; }
        public string Message { get; set; }
    }
}
