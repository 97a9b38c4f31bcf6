namespace RalriBex.Models
{
    /// <summary>The player's registration status in a tournament, and its bounty.</summary>
    public class TourRegData
    {
        /// <summary>"Y" when the player may register; otherwise already registered.</summary>
        public string REGALWD { get; set; }

        /// <summary>The least balance the chosen payment needs; 0 for a freeroll.</summary>
        public double MinLimit { get; set; }

        /// <summary>"true" when a freeroll takes players without a ticket.</summary>
        public string WithOutTicket { get; set; }

        /// <summary>"KNOCKOUT", "PROGRESSIVE" or another bounty kind.</summary>
        public string BountyType { get; set; }
        public string BountyFee { get; set; }
        public string BountyPool { get; set; }
        public string BountyDesc { get; set; }
        public string BountyPlayer { get; set; }
    }
}
