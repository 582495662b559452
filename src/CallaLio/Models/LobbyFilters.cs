namespace CallaLio.Models
{
    /// <summary>
    /// The poker game lobby's filters: the game-type tab and the hide-full / hide-empty choices
    /// sent with GetLobbyTables.
    /// </summary>
    public static class LobbyFilters
    {
        public static string GameType = "AT";
        public static bool b_HideFullTbl = false;
        public static bool b_HideEmptyTbl = false;

        public static void SetGameType() { GameType = "AT"; }
        public static void SetTexasTab() { GameType = "TX"; }
        public static void SetOmahaTab() { GameType = "OH"; }
        public static void SetOmahaHILOTab() { GameType = "HILO"; }
        public static void SetOmaha5CardTab() { GameType = "5CARD"; }
        public static void SetOmaha6CardTab() { GameType = "6CARD"; }
        public static void SetOmaha7CardTab() { GameType = "7CARD"; }

        /// <summary>Keeps the hide choices for the next start of the lobby.</summary>
        public static void ApplyFilters()
        {
            Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("HideFullTbl", b_HideFullTbl);
            Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("HideEmptyTbl", b_HideEmptyTbl);
        }
    }
}
