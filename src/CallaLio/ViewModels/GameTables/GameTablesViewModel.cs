/*
 * Holds part of the game-table view model: an animation gate that sets or clears IsAnimating and
 * then calls ProcessAllCommands, a helper that runs an action after a delay, and a countdown for
 * the emoji cooldown. It also holds bindable string, flag and number properties for table visuals,
 * ten emoji mover images, tournament sponsor data and bomb pot display. Both SetAnimationDuration
 * overloads and DelayActionAsync catch and log their own exceptions. The two methods that wait do
 * so on TokenSource.Token, so cancelling it ends a pending wait, logs the cancellation, and skips
 * the work queued after the wait.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using MR.Gestures;
using Xamarin.Forms;

namespace CallaLio.ViewModels.GameTables
{
    public partial class GameTablesViewModel : Table
    {
        /// <summary>
        /// Passing true only sets IsAnimating. Passing false clears it and immediately calls
        /// ProcessAllCommands. The body has no await, so it finishes synchronously and returns a
        /// completed task. Any exception is logged through ModCommon.TraceLog rather than rethrown,
        /// so a caller awaiting it does not see the exception.
        /// </summary>
        public async Task SetAnimationDuration(bool IsStop)
        {
            try
            {
                IsAnimating = IsStop;
                if (!IsAnimating)
                {
                    ProcessAllCommands();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"ERROR = GameTableViewModel - SetAnimationDuration(bool IsStop), MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
            }
        }
        /// <summary>
        /// Holds IsAnimating true for delay milliseconds, then clears it and calls
        /// ProcessAllCommands. For example, a delay of 500 keeps the flag set for about half a
        /// second before the commands run.
        /// </summary>
        public async Task SetAnimationDuration(int delay)
        {
            try
            {
                IsAnimating = true;
                // If TokenSource is cancelled during the wait, Task.Delay throws and the catch
                // logs it. The two steps below are then skipped, which leaves IsAnimating true.
                await Task.Delay(delay, TokenSource.Token);
                IsAnimating = false;
                ProcessAllCommands();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"ERROR = GameTableViewModel - SetAnimationDuration(int delay), MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
            }
        }

        /// <summary>
        /// Runs action after delay milliseconds. Cancelling TokenSource skips the action. An
        /// exception thrown by the action itself, or by a null action, is caught and logged the
        /// same way.
        /// </summary>
        public async Task DelayActionAsync(int delay, Action action)
        {
            try
            {
                await Task.Delay(delay, TokenSource.Token);
                action.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"ERROR = GameTableViewModel - DelayActionAsync, MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
            }
        }

        /// <summary>
        /// Each property below reads its backing field and writes through SetProperty, the shared
        /// setter used by every property in this file.
        /// </summary>
        public string TableBackground
        {
            get { return _TableBackground; }
            set { SetProperty(ref _TableBackground, value); }
        }

        public string MainTableBackground
        {
            get { return _MainTableBackground; }
            set { SetProperty(ref _MainTableBackground, value); }
        }


        public string LevelTime
        {
            get { return _LevelTime; }
            set { SetProperty(ref _LevelTime, value); }
        }
        public string TableDealCard
        {
            get { return _TableDealCard; }
            set { SetProperty(ref _TableDealCard, value); }
        }

        public bool IsPreFlopTable
        {
            get { return _IsPreFlopTable; }
            set { SetProperty(ref _IsPreFlopTable, value); }
        }

        public bool IsPlayerChipsVisible
        {
            get { return _IsPlayerChipsVisible; }
            set { SetProperty(ref _IsPlayerChipsVisible, value); }
        }

        // Emoji Mover SRC

        public string EmojiMoverSrc1
        {
            get { return _EmojiMoverSrc1; }
            set { SetProperty(ref _EmojiMoverSrc1, value); }
        }

        public string EmojiMoverSrc2
        {
            get { return _EmojiMoverSrc2; }
            set { SetProperty(ref _EmojiMoverSrc2, value); }
        }

        public string EmojiMoverSrc3
        {
            get { return _EmojiMoverSrc3; }
            set { SetProperty(ref _EmojiMoverSrc3, value); }
        }

        public string EmojiMoverSrc4
        {
            get { return _EmojiMoverSrc4; }
            set { SetProperty(ref _EmojiMoverSrc4, value); }
        }

        public string EmojiMoverSrc5
        {
            get { return _EmojiMoverSrc5; }
            set { SetProperty(ref _EmojiMoverSrc5, value); }
        }

        public string EmojiMoverSrc6
        {
            get { return _EmojiMoverSrc6; }
            set { SetProperty(ref _EmojiMoverSrc6, value); }
        }

        public string EmojiMoverSrc7
        {
            get { return _EmojiMoverSrc7; }
            set { SetProperty(ref _EmojiMoverSrc7, value); }
        }

        public string EmojiMoverSrc8
        {
            get { return _EmojiMoverSrc8; }
            set { SetProperty(ref _EmojiMoverSrc8, value); }
        }

        public string EmojiMoverSrc9
        {
            get { return _EmojiMoverSrc9; }
            set { SetProperty(ref _EmojiMoverSrc9, value); }
        }

        public string EmojiMoverSrc10
        {
            get { return _EmojiMoverSrc10; }
            set { SetProperty(ref _EmojiMoverSrc10, value); }
        }



        public string RebuyCount
        {
            get { return _RebuyCount; }
            set { SetProperty(ref _RebuyCount, value); }
        }

        // Tournament Property




        public bool IsTourney
        {
            get { return _IsTourney; }
            set { SetProperty(ref _IsTourney, value); }
        }

        public string SponserLogo
        {
            get { return _SponserLogo; }
            set { SetProperty(ref _SponserLogo, value); }
        }

        public string SponserLink
        {
            get { return _SponserLink; }
            set { SetProperty(ref _SponserLink, value); }
        }




        // bombpot 
        public bool IsVisibleBombPot
        {
            get { return _IsVisibleBombPot; }
            set { SetProperty(ref _IsVisibleBombPot, value); }
        }

        public string BombPotImage
        {
            get { return _BombPotImage; }
            set { SetProperty(ref _BombPotImage, value); }
        }

        public int SeatNoForReserve
        {
            get { return _SeatNoForReserve; }
            set { SetProperty(ref _SeatNoForReserve, value); }
        }

        public string MyRank
        {
            get { return _MyRank; }
            set { SetProperty(ref _MyRank, value); }
        }

        public string TourenyWinnerName
        {
            get { return _TourenyWinnerName; }
            set { SetProperty(ref _TourenyWinnerName, value); }
        }

        public bool IsVisibleGestureAnimation
        {
            get { return _IsVisibleGestureAnimation; }
            set { SetProperty(ref _IsVisibleGestureAnimation, value); }
        }

        /// <summary>
        /// Starts a cooldown that decrements EmojiSendTimeLeft once per timer callback. When the
        /// count reaches 1, it sets IsEmojiTimerEnds, resets the count to 180 and stops the timer.
        /// Starting from 180, the 179th callback brings the count to 1, so with one-second ticks
        /// the cooldown lasts about 179 seconds.
        /// </summary>
        internal void StartEmojiTimer()
        {
            IsEmojiTimerEnds = false;
            // EmojiSendTimer is assigned the value returned by Start(). When the count reaches 1,
            // the callback calls Stop on whatever that field holds.
            EmojiSendTimer = new SharedTimer(TimeSpan.FromSeconds(1), () =>
             {
                 EmojiSendTimeLeft--;
                 if (EmojiSendTimeLeft == 1)
                 {
                     IsEmojiTimerEnds = true;
                     // Resetting to 180 here prepares the next StartEmojiTimer call, because that
                     // method does not set the count itself.
                     EmojiSendTimeLeft = 180;
                     EmojiSendTimer.Stop();
                 }
             }).Start();
        }

        /// <summary>
        /// StartEmojiTimer sets this to false when a countdown begins, and its callback sets it to
        /// true when the countdown finishes.
        /// </summary>
        public bool IsEmojiTimerEnds
        {
            get { return _IsEmojiTimerEnds; }
            set { SetProperty(ref _IsEmojiTimerEnds, value); }
        }
        public int EmojiSendTimeLeft
        {
            get { return _EmojiSendTimeLeft; }
            set { SetProperty(ref _EmojiSendTimeLeft, value); }
        }

    }
}
