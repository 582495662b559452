namespace CallaLio.Models
{
    /// <summary>A tournament's rebuy ("Rebuy") or add-on ("Add on") offer.</summary>
    public class TournamentRebuyAddOnData
    {
        public string HeaderText { get; set; }
        /// <summary>Seconds the offer stays open.</summary>
        public string TotalTime { get; set; }
        public bool IsTwiseRebuy { get; set; }
        public bool IsDeactivateRebuy { get; set; }
        public double EligibleBalance { get; set; }
        public string RubuyCost { get; set; }
        public string ChipsToAdded { get; set; }
        public string TotalRebuys { get; set; }
        public string AddOnChips { get; set; }
        public string AddOnAmount { get; set; }
    }
}
