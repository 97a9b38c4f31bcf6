using System.Collections.Generic;

namespace RalriBex.Models
{
    /// <summary>The answer of the GetGameList API: the game types.</summary>
    public class GameListData
    {
        public List<GameListDetails> ObjGameListDetails { get; set; }
    }

    public class GameListDetails
    {
        public string GameName { get; set; }
        public int GameID { get; set; }
    }
}
