using System;
using System.Threading;
using CallaLio.Models;
using CallaLio.UtilityClasses;

namespace CallaLio.ViewModels.GameTables
{
    /// <summary>
    /// The poker table's state: the lobby row it was opened from, and the backing fields of the
    /// bound properties in GameTablesViewModel.cs.
    /// </summary>
    public partial class GameTablesViewModel : Table
    {
        private string _TableBackground = "GameTable1";
        private string _MainTableBackground = string.Empty;
        private string _LevelTime = string.Empty;
        private string _TableDealCard = SettingsImplementationChanges.BACKCARDNAME != "" ? SettingsImplementationChanges.BACKCARDNAME : "backcard3";
        private bool _IsPreFlopTable, _IsPlayerChipsVisible, _IsTourney, _IsVisibleBombPot, _IsVisibleGestureAnimation;
        private string _EmojiMoverSrc1, _EmojiMoverSrc2, _EmojiMoverSrc3, _EmojiMoverSrc4, _EmojiMoverSrc5,
            _EmojiMoverSrc6, _EmojiMoverSrc7, _EmojiMoverSrc8, _EmojiMoverSrc9, _EmojiMoverSrc10;
        private string _RebuyCount, _SponserLogo, _SponserLink, _BombPotImage, _MyRank, _TourenyWinnerName;
        private int _SeatNoForReserve;
        private bool _IsEmojiTimerEnds = true;
        private int _EmojiSendTimeLeft = 180;

        /// <summary>True while a deal or move animation runs; table commands wait for it.</summary>
        public bool IsAnimating;
        public CancellationTokenSource TokenSource = new CancellationTokenSource();
        public SharedTimer EmojiSendTimer;

        public GameTablesViewModel(Table row)
        {
            try
            {
                foreach (var property in typeof(Table).GetProperties())
                    if (property.CanWrite)
                        property.SetValue(this, property.GetValue(row));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablesViewModel-GameTablesViewModel " + ex.Message);
            }
        }

        /// <summary>
        /// Runs the table commands held while an animation ran. No table socket is in this build,
        /// so none is queued yet.
        /// </summary>
        public void ProcessAllCommands()
        {
        }
    }
}
