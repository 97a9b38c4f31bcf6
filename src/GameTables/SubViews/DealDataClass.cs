namespace RalriBex.Views.GameTables.SubViews
{
    /// <summary>A row of the ICM payout table: place, player, payout, and its colour (own row yellow).</summary>
    public class DealDataClass
    {
        public string PlayerSrNo { get; set; }
        public string PlayerName { get; set; }
        public string PlayerPayout { get; set; }
        public string PlayerColor { get; set; }
    }
}
