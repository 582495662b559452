/*
 * Part of the rummy game table view model: two receiver methods that pass seat commands to the
 * UpdateGameTablePlayerCommands delegate, a block of bindable properties, and timing helpers. The
 * commands go out as CmdEventArgs, built from a seat number, a command name and sometimes an
 * argument array. The animation helpers share the IsAnimating flag with ProcessAllCommands: they
 * set it while an animation runs and call ProcessAllCommands once it is cleared. Both delay
 * helpers wait on TokenSource.Token, so cancelling that source ends a pending wait, and their
 * errors are written out with ModCommon.TraceLog.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels;
using CallaLio.Views.GameTables;
using Rg.Plugins.Popup.Services;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CallaLio.ViewModels.RummyGameTable
{
    partial class RummyGameTableViewModel : CreateRummyTable
    {
        #region ReceiverMethod
        /// <summary>
        /// Sends STOPACTION for the seat passed in, not for MySeatNo, so a caller can stop the
        /// action at any seat. If no handler is attached to UpdateGameTablePlayerCommands, the
        /// null-conditional call does nothing.
        /// </summary>
        public void AbortPlayerAction(int seatNo)
        {
            try
            {
                UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(seatNo, "STOPACTION"));
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Isfinished picks the command: true sends FINISHGAME and false sends CANCLEFINISHGAME,
        /// each for MySeatNo. The argument array holds the command name first and CardImage second.
        /// No step awaits anything, so the returned task has already finished when the method
        /// returns.
        /// </summary>
        public async Task FinishGame(string CardImage, bool Isfinished)
        {
            try
            {
                if (Isfinished)
                {
                    UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(MySeatNo, "FINISHGAME", new string[] { "FINISHGAME",
                    CardImage}));
                }
                else
                {
                    UpdateGameTablePlayerCommands?.Invoke(new CmdEventArgs(MySeatNo, "CANCLEFINISHGAME", new string[] { "CANCLEFINISHGAME",
                    CardImage}));
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #region Property
        /// <summary>
        /// Every property in this region reads its own private backing field and writes by passing
        /// that field by reference to SetProperty. A new property should follow the same pattern,
        /// because assigning the field directly skips whatever SetProperty does for bindings.
        /// </summary>
        public int TurnSeatNo
        {
            get { return _TurnSeatNo; }
            set
            {
                SetProperty(ref _TurnSeatNo, value);
            }
        }

        public long SessionID
        {
            get { return _SessionID; }
            set
            {
                SetProperty(ref _SessionID, value);
            }
        }

        public double PotValue
        {
            get { return _PotValue; }
            set
            {
                SetProperty(ref _PotValue, value);
            }
        }

        public bool IsMyTurn
        {
            get { return _IsMyTurn; }
            set
            {
                SetProperty(ref _IsMyTurn, value);
            }
        }

        public long HandNumber
        {
            get { return _HandNumber; }
            set
            {
                SetProperty(ref _HandNumber, value);
            }
        }

        public string EntryFee
        {
            get { return _EntryFee; }
            set
            {
                SetProperty(ref _EntryFee, value);
            }
        }

        public string HeaderEntryFee
        {
            get { return _HeaderEntryFee; }
            set
            {
                SetProperty(ref _HeaderEntryFee, value);
            }
        }

        public string TableBackground
        {
            get { return _TableBackground; }
            set
            {
                SetProperty(ref _TableBackground, value);
            }
        }

        public string LevelTime
        {
            get { return _LevelTime; }
            set
            {
                SetProperty(ref _LevelTime, value);
            }
        }

        public string TableDealCard
        {
            get { return _TableDealCard; }
            set
            {
                SetProperty(ref _TableDealCard, value);
            }
        }

        public string TableJokerCard
        {
            get { return _TableJokerCard; }
            set
            {
                SetProperty(ref _TableJokerCard, value);
            }
        }

        public bool IsPlayerChipsVisible
        {
            get { return _IsPlayerChipsVisible; }
            set
            {
                SetProperty(ref _IsPlayerChipsVisible, value);
            }
        }

        /// <summary>
        /// EmojiMoverSrc1 through EmojiMoverSrc10 are ten separate string properties, each with its
        /// own backing field, so each one can be bound and changed on its own.
        /// </summary>
        public string EmojiMoverSrc1
        {
            get { return _EmojiMoverSrc1; }
            set
            {
                SetProperty(ref _EmojiMoverSrc1, value);
            }
        }

        public string EmojiMoverSrc2
        {
            get { return _EmojiMoverSrc2; }
            set
            {
                SetProperty(ref _EmojiMoverSrc2, value);
            }
        }
        public string EmojiMoverSrc3
        {
            get { return _EmojiMoverSrc3; }
            set
            {
                SetProperty(ref _EmojiMoverSrc3, value);
            }
        }

        public string EmojiMoverSrc4
        {
            get { return _EmojiMoverSrc4; }
            set
            {
                SetProperty(ref _EmojiMoverSrc4, value);
            }
        }

        public string EmojiMoverSrc5
        {
            get { return _EmojiMoverSrc5; }
            set
            {
                SetProperty(ref _EmojiMoverSrc5, value);
            }
        }

        public string EmojiMoverSrc6
        {
            get { return _EmojiMoverSrc6; }
            set
            {
                SetProperty(ref _EmojiMoverSrc6, value);
            }
        }

        public string EmojiMoverSrc7
        {
            get { return _EmojiMoverSrc7; }
            set
            {
                SetProperty(ref _EmojiMoverSrc7, value);
            }
        }

        public string EmojiMoverSrc8
        {
            get { return _EmojiMoverSrc8; }
            set
            {
                SetProperty(ref _EmojiMoverSrc8, value);
            }
        }

        public string EmojiMoverSrc9
        {
            get { return _EmojiMoverSrc9; }
            set
            {
                SetProperty(ref _EmojiMoverSrc9, value);
            }
        }

        public string EmojiMoverSrc10
        {
            get { return _EmojiMoverSrc10; }
            set
            {
                SetProperty(ref _EmojiMoverSrc10, value);
            }
        }

        public string RebuyCount
        {
            get { return _RebuyCount; }
            set
            {
                SetProperty(ref _RebuyCount, value);
            }
        }



        public bool IsTourney
        {
            get { return _IsTourney; }
            set
            {
                SetProperty(ref _IsTourney, value);
            }
        }

        public string SponserLogo
        {
            get { return _SponserLogo; }
            set
            {
                SetProperty(ref _SponserLogo, value);
            }
        }

        public string SponserLink
        {
            get { return _SponserLink; }
            set
            {
                SetProperty(ref _SponserLink, value);
            }
        }

        /// <summary>
        /// SeatNoForReserve and PrevSeatNoForReserve are independent: setting one leaves the other
        /// unchanged, so code that tracks an earlier seat must assign both.
        /// </summary>
        public int SeatNoForReserve
        {
            get { return _SeatNoForReserve; }
            set
            {
                SetProperty(ref _SeatNoForReserve, value);
            }
        }

        public int PrevSeatNoForReserve
        {
            get { return _PrevSeatNoForReserve; }
            set
            {
                SetProperty(ref _PrevSeatNoForReserve, value);
            }
        }


        public string MyRank
        {
            get { return _MyRank; }
            set
            {
                SetProperty(ref _MyRank, value);
            }
        }


        public string TourenyWinnerName
        {
            get { return _TourenyWinnerName; }
            set
            {
                SetProperty(ref _TourenyWinnerName, value);
            }
        }



        public bool IsVisibleGestureAnimation
        {
            get { return _IsVisibleGestureAnimation; }
            set
            {
                SetProperty(ref _IsVisibleGestureAnimation, value);
            }
        }

        public double TopUpPlayerCredit
        {
            get { return _TopUpPlayerCredit; }
            set
            {
                SetProperty(ref _TopUpPlayerCredit, value);
            }
        }
        public int TableDealNo
        {
            get { return _TableDealNo; }
            set
            {
                SetProperty(ref _TableDealNo, value);
            }
        }
        /// <summary>
        /// The backing field here is _authorizeWaitCount, in lower camel case unlike the other
        /// fields, so search for that spelling when changing it.
        /// </summary>
        public int AuthorizeWaitCount
        {
            get { return _authorizeWaitCount; }
            set
            {
                SetProperty(ref _authorizeWaitCount, value);
            }
        }

        public bool IsAuthToBuyInCountVisible
        {
            get { return _IsAuthToBuyInCountVisible; }
            set
            {
                SetProperty(ref _IsAuthToBuyInCountVisible, value);
            }
        }
        public bool IsAuthToBuyInVisible
        {
            get { return _IsAuthToBuyInVisible; }
            set
            {
                SetProperty(ref _IsAuthToBuyInVisible, value);
            }
        }

        public bool IsVisiblePopMassage
        {
            get { return _IsVisiblePopMassage; }
            set
            {
                SetProperty(ref _IsVisiblePopMassage, value);
            }
        }


        public string PopMassage
        {
            get { return _PopMassage; }
            set
            {
                SetProperty(ref _PopMassage, value);
            }
        }

        public bool IsVisibleIamback
        {
            get { return _IsVisibleIamback; }
            set
            {
                SetProperty(ref _IsVisibleIamback, value);
            }
        }
        #endregion

        #region Function
        /// <summary>
        /// Copies IsStop straight into IsAnimating. Passing true marks an animation as running and
        /// returns without further work. Passing false clears the flag and then awaits
        /// ProcessAllCommands, so the flag is already clear while those commands run. Errors from
        /// ProcessAllCommands are logged here rather than passed to the caller.
        /// </summary>
        public async Task SetAnimationDuration(bool IsStop)
        {
            try
            {
                IsAnimating = IsStop;
                if (!IsAnimating)
                {
                    await ProcessAllCommands();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("ERROR = GameTableViewModel - SetAnimationDuration(bool IsStop), MESSAGE : {0} ,STACK TRACE : {1}", ex.Message,ex.StackTrace));
            }
        }

        /// <summary>
        /// Marks an animation as running for a fixed time in milliseconds, then clears the flag and
        /// awaits ProcessAllCommands. For example, a delay of 800 keeps IsAnimating true for about
        /// 800 ms.
        /// </summary>
        public async Task SetAnimationDuration(int delay)
        {
            try
            {
                IsAnimating = true;
                // If TokenSource is cancelled during the wait, Task.Delay throws and control jumps
                // to the catch. In that case IsAnimating stays true and ProcessAllCommands is not
                // called. A negative delay other than -1 throws at once and ends the same way. A
                // delay of -1 waits until cancellation.
                await Task.Delay(delay, TokenSource.Token);
                IsAnimating = false;
                await ProcessAllCommands();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("ERROR = GameTableViewModel - SetAnimationDuration(int delay), MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Runs an action after a wait in milliseconds on TokenSource.Token. For example, a delay
        /// of 300 runs the action about 300 ms later.
        /// </summary>
        public async Task DelayActionAsync(int delay, Action action)
        {
            try
            {
                // Cancellation or an invalid delay throws here, so the action never runs and only
                // a log line records it.
                await Task.Delay(delay, TokenSource.Token);
                // Exceptions thrown by the action itself go to the same catch and are logged, not
                // passed to the awaiting caller.
                action();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("ERROR = GameTableViewModel - DelayActionAsync, MESSAGE : {0} ,STACK TRACE : {1}", ex.Message,ex.StackTrace));
            }
        }
        #endregion

    }
}
