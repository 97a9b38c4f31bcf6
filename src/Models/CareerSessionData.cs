using System;
using System.Collections.Generic;

namespace RalriBex.Models
{
    /// <summary>The answer of the ShowCareerSessions API: the player's sessions of one game type.</summary>
    public class CareerSessionData
    {
        public List<CareerSession> ObjSessionList { get; set; }
    }

    public class CareerSession
    {
        public DateTime StartDate { get; set; }
        public string Sessionid { get; set; }
        public int HandsCount { get; set; }

        /// <summary>The chips won (positive) or lost (negative) in the session.</summary>
        public double Balance { get; set; }
    }
}
