namespace RalriBex.Models
{
    /// <summary>The rebuy or add-on offer of a tournament break, as the server sends it.</summary>
    public class TournamentRebuyAddOnData
    {
        /// <summary>"Rebuy" or "Add on".</summary>
        public string HeaderText { get; set; }

        /// <summary>Seconds the offer stays open.</summary>
        public string TotalTime { get; set; }

        public string EligibleBalance { get; set; }
        public string RubuyCost { get; set; }
        public string ChipsToAdded { get; set; }
        public string TotalRebuys { get; set; }
        public bool IsDeactivateRebuy { get; set; }
        public string AddOnChips { get; set; }
        public string AddOnAmount { get; set; }
    }
}
