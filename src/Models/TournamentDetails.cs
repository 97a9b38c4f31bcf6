/*
 * Plain property bags for one tournament's details: the tournament, its entrants, its running
 * tables and its payout places. Nothing here checks or computes anything, so each value is exactly
 * what the deserializer or caller set.
 */
using System.Collections.Generic;

namespace RalriBex.Models
{
    /// <summary>The answer of GetTournamentDetails: the tournament, its players, tables and prizes.</summary>
    public class TournamentDetails
    {
        public TournamentInfo Tournament { get; set; }
        public List<TourneyPlayer> Players { get; set; }
        public List<TourneyTable> Tables { get; set; }
        public List<TourneyPrize> Prizes { get; set; }
    }

    /// <summary>
    /// One entrant row: the chip count is numeric, while Bounty is text that sits beside the
    /// separate IsBounty flag.
    /// </summary>
    public class TourneyPlayer
    {
        public string Players { get; set; }
        public string ProfileImageURL { get; set; }
        public double Chips { get; set; }
        public string TicketPayout { get; set; }
        public int Sr { get; set; }
        public string ShowTableId { get; set; }
        public string Bounty { get; set; }
        public bool IsBounty { get; set; }
    }

    public class TourneyTable
    {
        public string TableID { get; set; }
        public int Cnt { get; set; }
        public string TTChips { get; set; }
        public string CurrentLevel { get; set; }
        public bool IsPlayerSeated { get; set; }
    }

    /// <summary>
    /// One payout line; Place and Prize are both kept as text, as received.
    /// </summary>
    public class TourneyPrize
    {
        public string Place { get; set; }
        public string Prize { get; set; }
    }
}
