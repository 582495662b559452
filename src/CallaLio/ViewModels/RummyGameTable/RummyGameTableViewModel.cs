/*
 * Declares the state of a rummy game table view model that derives from CreateRummyTable: private
 * values for turn, session, pot, hand, tournament and reserve details, plus public events,
 * commands, delegate fields and flags that outside code can subscribe to, assign or read. Every
 * member here is a declaration with no logic, so behaviour depends on the code that reads and sets
 * them.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.GameTables;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace CallaLio.ViewModels.RummyGameTable
{
    internal partial class RummyGameTableViewModel : CreateRummyTable
    {
        /// <summary>
        /// isrunning and isTrue have no access modifier, so they are private, like the
        /// underscore-prefixed fields below.
        /// </summary>
        bool isrunning, isTrue;
        private int _TurnSeatNo;
        private Int64 _SessionID;
        private double _PotValue;
        private bool _IsMyTurn;
        private Int64 _HandNumber;
        private string _HeaderEntryFee;
        private string _LevelTime;
        private bool _IsPlayerChipsVisible, _IsTourney;
        private int _SeatNoForReserve;
        private int _PrevSeatNoForReserve;
        private string _MyRank, _TourenyWinnerName;
        private double _TopUpPlayerCredit;
        private int _TableDealNo, _authorizeWaitCount;
        private bool _IsAuthToBuyInCountVisible;
        private bool _IsAuthToBuyInVisible;
        private bool _IsVisiblePopMassage, _IsVisibleIamback;
        public event ExitTable CloseBtnClicked;
        public event WINNERSendCommand WINNEROperations;
        /// <summary>
        /// These commands have protected setters, so only this class and types derived from it can
        /// replace them, while any caller can read and execute them.
        /// </summary>
        public ICommand Animate { get; protected set; }
        public ICommand StartProgress { get; protected set; }
        public ICommand OpenCardAnimation { get; protected set; }        

        /// <summary>
        /// These public delegate fields start null, so each must be assigned before it is invoked,
        /// and assigning one replaces any earlier handler instead of adding to it as the events do.
        /// </summary>
        public Action<string[]> UpdateButtonOperations;
        public Action StartOpenCardAnimation;
        public Action StartProgressBar, AnimateCallOut, OpenPlayerSeatControlAction;
        public Action SetPlayerSeatControlAction;
        public Action<string[], string> ReserveAction;
        public Action<string[]> MarkReserveAction;
        public Action<int, bool> SetReserveUnReserveAction;
        public Action<string[]> SetPlayerCardsAnimationAction;
        public Action<int, string[]> ShowPlayerCards;
        public Action<int, double> SetPlayerChipsAction;
        public Action SetClearTableAction, SetClearTableActionWithAnimation;
        public Action<int, int, int, int> SetTableRoundAction, SetRITTableRoundAction;
        public Action<int, int, int, int, int> SetDrawCommunityCards;
        public Action OpenCustomCreditPopup;
        public Action<bool> NoInternetConnection, IsTourneyWatcher, SetDefaultSponserSize;
        public AsyncSocketClient objAsyncSocketClient;
        public Action<string, string[]> SetAllPlayerAction;

        public bool isCloseApplication, isStandup, IsFocusOnTable;
        /// <summary>
        /// These counters are stored as double and, like the other public fields, start at zero or
        /// false and can be changed by any code holding the instance.
        /// </summary>
        public double TotalHndCount, BigBlindCount, SmallBlindCount, TotalFoldCount, TotalFlopCount, TotalWinnerCount;
        public bool IsGameTabActive, IsAnimating;
        public bool IsFold;
        public bool IsClearTableWithAnimation;
        /// <summary>
        /// All four events share the NotifyChildDelegate signature, so one handler method can
        /// subscribe to any of them.
        /// </summary>
        public event NotifyChildDelegate UpdateGameTable, UpdateGameTableMove, UpdateGameTableAllCommands, UpdateGameTablePlayerCommands;        
    }
}
