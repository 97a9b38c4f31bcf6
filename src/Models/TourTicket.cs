namespace RalriBex.Models
{
    /// <summary>A ticket of the player's that a tournament takes.</summary>
    public class TourTicket
    {
        /// <summary>"number | name"; the number is what registration sends.</summary>
        public string TicketNo { get; set; }
    }
}
