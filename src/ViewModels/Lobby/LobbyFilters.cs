using System.Collections.Generic;
using System.Linq;
using RalriBex.Models;

namespace RalriBex.ViewModels.Lobby
{
    /// <summary>
    /// The lobbies' filters, applied to the rows the server returns: the game-type tab, hide full /
    /// hide empty tables, and the table sizes (cash lobby) or tournament kinds (tournament lobby) of
    /// the filter panels. The panels' choices count once ApplyFilters / ApplyTourneyFilters takes them.
    /// </summary>
    public static class LobbyFilters
    {
        static int[] gameIDs = { 1, 2, 3, 4, 5, 6 };
        static bool headsUp = true, sixMax = true, fullRing = true, showSNG = true, showMTT = true;

        /// <summary>The cash lobby's tab: AT, TX, OH, HILO, 5CARD, 6CARD, 7CARD.</summary>
        public static string GameType = "AT";
        public static bool b_HideFullTbl;
        public static bool b_HideEmptyTbl;

        /// <summary>The table sizes chosen in the cash lobby's filter panel: 2 seats, 3 to 6 seats, more.</summary>
        public static bool b_HeadsUp = true, b_SixMax = true, b_FullRing = true;

        /// <summary>The tournament lobby's tab: AT, TX, OH.</summary>
        public static string TourneyGameType = "AT";

        /// <summary>The tournament kinds chosen in the tournament filter panel.</summary>
        public static bool b_ShowSNG = true, b_ShowMTT = true;

        public static void SetGameType() => gameIDs = new[] { 1, 2, 3, 4, 5, 6 };
        public static void SetTexasTab() => gameIDs = new[] { 1 };
        public static void SetOmahaTab() => gameIDs = new[] { 2 };
        public static void SetOmahaHILOTab() => gameIDs = new[] { 3 };
        public static void SetOmaha5CardTab() => gameIDs = new[] { 4 };
        public static void SetOmaha6CardTab() => gameIDs = new[] { 5 };
        public static void SetOmaha7CardTab() => gameIDs = new[] { 6 };

        public static void ApplyFilters()
        {
            headsUp = b_HeadsUp;
            sixMax = b_SixMax;
            fullRing = b_FullRing;
        }

        public static void ApplyTourneyFilters()
        {
            showSNG = b_ShowSNG;
            showMTT = b_ShowMTT;
        }

        /// <summary>Back to every table size, chosen and applied.</summary>
        public static void ResetFilters()
        {
            b_HeadsUp = b_SixMax = b_FullRing = true;
            ApplyFilters();
        }

        /// <summary>Back to every tournament kind, chosen and applied.</summary>
        public static void ResetTourneyFilters()
        {
            b_ShowSNG = b_ShowMTT = true;
            ApplyTourneyFilters();
        }

        public static List<RingGameTable> Filter(IEnumerable<RingGameTable> tables)
        {
            return tables.Where(t => gameIDs.Contains(t.GameID)
                && !(b_HideFullTbl && t.AvlPlayers >= t.Maxplayers)
                && !(b_HideEmptyTbl && t.AvlPlayers == 0)
                && (t.Maxplayers <= 2 ? headsUp : t.Maxplayers <= 6 ? sixMax : fullRing)).ToList();
        }

        public static List<TourneyListItem> Filter(IEnumerable<TourneyListItem> tournaments)
        {
            return tournaments.Where(t => (TourneyGameType == "TX" ? t.GameID == 1 : TourneyGameType == "OH" ? t.GameID != 1 : true)
                && (t.IsSTT ? showSNG : showMTT)).ToList();
        }
    }
}
