namespace CallaLio.Models
{
    /// <summary>
    /// A running tournament of the player in the quick-join popup; a tap ticks or unticks it.
    /// </summary>
    public class RunningTourneyItem : ChangePropertyClass
    {
        public bool IsTourneyChecked { get; set; }
        public string GameID { get; set; }
        public string TournamentId { get; set; }
        public string TournamentName { get; set; }
        public string TableID { get; set; }
        public string TournamentGameType { get; set; }

        string _TournamentCheckBoxImage;
        public string TournamentCheckBoxImage
        {
            get => _TournamentCheckBoxImage;
            set => SetProperty(ref _TournamentCheckBoxImage, value);
        }
    }
}
