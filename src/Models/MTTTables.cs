using System.Collections.Generic;
using System.Globalization;
using RalriBex.UtilityClasses;
using Xamarin.Forms;

namespace RalriBex.Models
{
    /// <summary>The answer of the GetTourneyList API: the tournaments of the lobby.</summary>
    public class MTTTables
    {
        public List<TourneyListItem> Tournaments { get; set; }
    }

    /// <summary>A tournament row of the tournament lobby.</summary>
    public class TourneyListItem
    {
        public int TourID { get; set; }
        public string TourName { get; set; }
        public string ColorCode { get; set; }
        /// <summary>The game type, as the lobby's game ids (1 Texas Hold'em, 2-6 the Omaha games).</summary>
        public int GameID { get; set; }
        public ImageSource ShowGameType => (ImageSource)new GameIDToGameTypeIconConverter().Convert(GameID, typeof(ImageSource), null, CultureInfo.InvariantCulture);
        /// <summary>A sit-and-go, which starts when it fills.</summary>
        public bool IsSTT { get; set; }
        public bool IsLateReg { get; set; }
        public bool IsPassword { get; set; }
        public bool IsTourbo { get; set; }
        public bool IsFast { get; set; }
        public bool IsReEntry { get; set; }
        public bool IsBounty { get; set; }
        public bool IsDoubleUp { get; set; }
        /// <summary>The start time (UTC).</summary>
        public string StartAndTime { get; set; }
        public string Status { get; set; }
        public string WinningAmt { get; set; }
        public string BuyInPts { get; set; }
        public string Players { get; set; }
        public string HeaderImageURL { get; set; }
        public int ReBuys { get; set; }
        public int AddOns { get; set; }
    }
}
