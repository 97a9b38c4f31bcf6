using System.Collections.Generic;

namespace RalriBex.Models
{
    /// <summary>
    /// One hand of the table's hand list, handed to PlayerHandHistory: the player's cards as image
    /// names (MyCard1..7) and the board as card codes (OpenCard1..5, "As", "Td").
    /// </summary>
    public class HandHistoryItem
    {
        public int HandNumber { get; set; }
        public string PlayerName { get; set; }
        public string MyCard1 { get; set; }
        public string MyCard2 { get; set; }
        public string MyCard3 { get; set; }
        public string MyCard4 { get; set; }
        public string MyCard5 { get; set; }
        public string MyCard6 { get; set; }
        public string MyCard7 { get; set; }
        public string OpenCard1 { get; set; }
        public string OpenCard2 { get; set; }
        public string OpenCard3 { get; set; }
        public string OpenCard4 { get; set; }
        public string OpenCard5 { get; set; }
    }

    /// <summary>The request of one hand's details (GetHandDetailsData, GetTourneyHandDetailsData).</summary>
    public class HandHistoryFilter
    {
        public int HandId { get; set; }
        public int GameId { get; set; }
        public int TournamentId { get; set; }
    }

    /// <summary>The request of a tournament's information (GetTourneyInfoData).</summary>
    public class TourneyLobbyFilter
    {
        public string TourId { get; set; }
    }

    /// <summary>The answer of GetTourneyInfoData: the running tournament's figures as shown.</summary>
    public class GetTourneyData
    {
        public string Gametype { get; set; }
        public string Limit { get; set; }
        public string MoveTime { get; set; }
        public string BonusTime { get; set; }
        public string CurrentLevel { get; set; }
        public string NextLevel { get; set; }
        public string CurrentPlacesPaid { get; set; }
        public string TotalPrize { get; set; }
        public string LargestStack { get; set; }
        public string AverageStack { get; set; }
    }

    /// <summary>The answer of GetProfileDataOnTable: a player's figures shown in the table's profile popups.</summary>
    public class ProfileDataOnTable
    {
        public double VPIP { get; set; }
        public string TotalHands { get; set; }
        public string TotalGames { get; set; }
        public string Winner { get; set; }
        public string Fish { get; set; }
    }

    /// <summary>The hand replayer's search (SearchVisualizerHands): dates "yyyy-MM-dd", game id (0 all), "WON", "LOST" or "ALL".</summary>
    public class VisualizerHandFilter
    {
        public int UserId { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public int GameId { get; set; }
        public string HandType { get; set; }
    }

    /// <summary>One hand found by the hand replayer's search.</summary>
    public class VisualizerHandDetails
    {
        public int HandID { get; set; }
        public int GameID { get; set; }
        public string WinnerName { get; set; }
        public double PotValue { get; set; }
        public string WinnerCards { get; set; }
    }
}
