using System.Collections.Generic;

namespace RalriBex.Models
{
    /// <summary>The answer of the GetLobbyTables API: the cash tables of the lobby.</summary>
    public class LobbyTables
    {
        public List<RingGameTable> RingGameTables { get; set; }
    }

    /// <summary>A cash table row of the lobby.</summary>
    public class RingGameTable
    {
        public int tableid { get; set; }
        public string TableName { get; set; }
        public string ColorCode { get; set; }
        /// <summary>1 Texas Hold'em, 2 Omaha, 3 Omaha Hi-Lo, 4 5-card, 5 6-card, 6 7-card Omaha.</summary>
        public int GameID { get; set; }
        public string GameName { get; set; }
        public bool IsBadBeatJackpot { get; set; }
        public bool IsPassword { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsRITTable { get; set; }
        public bool IsFast { get; set; }
        public bool IsTourbo { get; set; }
        public bool IsGPSEnable { get; set; }
        public int WaitingPlrs { get; set; }
        /// <summary>The big blind.</summary>
        public double Blinds { get; set; }
        /// <summary>The buy-in range, "min/max".</summary>
        public string MinMax { get; set; }
        /// <summary>The minimum and maximum buy-in.</summary>
        public double Min_Limit { get; set; }
        public double Max_Limit { get; set; }
        /// <summary>The rake in percent, its cap, and the betting limit ("No Limit", "Pot Limit").</summary>
        public double Rake { get; set; }
        public double RakeCap { get; set; }
        public string ShowGameLimit { get; set; }
        public int Maxplayers { get; set; }
        /// <summary>The players seated.</summary>
        public int AvlPlayers { get; set; }
        public string TotalPlayers => AvlPlayers + "/" + Maxplayers;
    }
}
