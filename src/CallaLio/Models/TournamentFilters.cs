namespace CallaLio.Models
{
    /// <summary>
    /// The poker tourney lobby's filters: the game type the lobby lists (TX Hold'em, OH Omaha,
    /// AT all), set by the tabs and kept when the filter panel closes.
    /// </summary>
    public static class TournamentFilters
    {
        public static string GameType = "AT";

        public static void SetGameType()
        {
            GameType = "AT";
        }

        public static void SetTexasTab()
        {
            GameType = "TX";
        }

        public static void SetOmahaTab()
        {
            GameType = "OH";
        }

        /// <summary>Keeps the chosen game type for the next load; an empty choice lists all.</summary>
        public static void ApplyFilters()
        {
            if (string.IsNullOrEmpty(GameType))
                GameType = "AT";
        }
    }
}
