namespace RalriBex.Models
{
    /// <summary>A tournament as the details page and the registration popup show it.</summary>
    public class TournamentInfo
    {
        public int Tournamentid { get; set; }
        public string TourName { get; set; }
        public string Status { get; set; }
        public string StartTime { get; set; }
        public string PrizePool { get; set; }

        /// <summary>"FREEROLL", or the buy-in and fee as "10-1".</summary>
        public string BuyIn { get; set; }
        public double TourneyChips { get; set; }
        public double VipPoints { get; set; }
        public bool IsAllowRegWithTournyChip { get; set; }
        public bool IsAllowRegWithVIPPoints { get; set; }

        /// <summary>"Y" for a freeroll.</summary>
        public string IsFreeRoll { get; set; }

        /// <summary>"Y" when tickets are taken.</summary>
        public string AcceptTicket { get; set; }
        public string GenericTicket { get; set; }
        public string SpecificTicket { get; set; }
        public bool IsBounty { get; set; }
    }
}
