/*
 * Builds the rummy table page from code and keeps as fields every control, popup and table object
 * it uses. The constructor first registers this table's PlayerCards in App.PlayerCardsList. It
 * then builds the background, the icons, the ten seats, the emoji images, the hand, the I-am-back
 * button, the panel and the popups. After that it runs InitializeComponent, fills the table info,
 * lends the hand's name scope to the page and finally shows MainGridLayout. The handlers here open
 * the chat and the custom-credit form and forward seat commands to objBaseGameTable.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.RummyGameTable;
using CallaLio.Views.ActionButton;
using CallaLio.Views.Chat;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using CallaLio.Views.CommanPages;
using CallaLio.Views.GameTables;
using CallaLio.Views.GameTables.SubViews;
using CallaLio.Views.Menu;
using CallaLio.Views.Rummy.SubView;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CallaLio.Views.Rummy.RummyTable
{
    /// <summary>
    /// The rummy table page: its constructor, its fields, and the handlers the other parts hook.
    /// </summary>
    public partial class RummyGameTableView : ContentPage, IDisposable
    {
        /// <summary>The sit-out state of the player's action panel.</summary>
        class TableActionControl
        {
            public bool IsPlayerSitout;
            /// <summary>
            /// A new control starts with the panel type HIDEPANEL until another type is set.
            /// </summary>
            public GameActionPanel ControlPNLType = GameActionPanel.HIDEPANEL;
        }

        /// <summary>The board that an inactive table fades.</summary>
        class GameBoard
        {
            public View tableLayout;
        }

        CreateRummyTable objTable;
        bool IsTourney, IsBack, IsReleaseMemory, IsGameStarted, CreditPopupManually, disposed;
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        PlayerCards ObjPlayerCards;
        AskCreditData ObjCreditData = new AskCreditData();
        TableActionControl ActionControl = new TableActionControl();
        GameBoard ObjGameBoard = new GameBoard();

        Grid MainGridLayout, PlayerControlSet;
        Image TableBackgroundImage, InfoIcon, IconChat, DiscardedCards, ImgPointChip, IconMenu;
        Label lblHandnumber, lblGameType, lblPointValue, lblTableId, PopUpTxt;
        Frame ShowBackgroundPopUp;
        SubmitImage BtnIAmBack;
        TapGestureRecognizer InfoIconRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer ChatIconRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer OpenDeckIconRecognizer = new TapGestureRecognizer();
        GameTableMenuOption objMenuOption;
        MenuOption objLobbyMenuOption;
        Image EmojiMover1, EmojiMover2, EmojiMover3, EmojiMover4, EmojiMover5, EmojiMover6, EmojiMover7, EmojiMover8, EmojiMover9, EmojiMover10, DealerBtn;

        CSTRummyMultiTableTabBar RummyMultiTableTabBarView;
        CSTRummyPlayerControl Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10;
        CSTRummyButtonControl RummyButtonControl;
        CSTRummyCardControl RummyCardControl;
        CSTNotificationBox TableNotifier;
        CloseGameTableView ObjCloseGameTableView;
        TourneyAddOnRebuyView TourneyAddOnRebuy;
        TourneyDealDetailsView TourneyDealView;
        TourneyWinnerPanel ObjTourneyWinnerPanel;
        NoInternetView NoInterNetConnectionView;

        ChatBox ObjChatBox;
        ShowOwnProfileData ObjShowOwnProfileData;
        ShowOtherProfileData ObjShowOtherProfileData;
        RummyGameTableInfoPopUp ObjgameTableInfoPopup;
        TableExitPopup ObjTableExitPopup;
        RummyCreditForm ObjTableCreditForm;
        HostPrivilege ShowHostPrivilege;
        WINNERPopUpPage ObjWINNERPopUp;
        ToFinishPopUp ObjToFinishPopUp;
        RummyWinnerViewModel ObjWinnerViewModel, ObjAllPlayersDiscardedCard;

        BaseGameTable objBaseGameTable, objBaseGameTableAction, objBaseGameTablePrePlayeAction, objBaseGameTableAllCommandAction, objBaseGamePlayerAllCommandAction;
        RummyGameTableViewModel ObjGameTablesViewModel;
        List<PlayerChipCoOrdinates> PlayerDealerCoordinate, TempPlayerDealerCoordinate, PlayerChipCoordinate, PlayerSeatCoordinate;

        public event PopupCloseDelegate PopupClose;

        /// <summary>The table's id, as the game tab keys it.</summary>
        public string TableID => Convert.ToString(objTable.TableID);

        public RummyGameTableView(CreateRummyTable table)
        {
            objTable = table;
            // True only when the table's GameID converts to the string "17"; any other value gives
            // false.
            IsTourney = Convert.ToString(table.GameID) == "17";
            ObjPlayerCards = new PlayerCards();
            // The app-wide list receives this table's PlayerCards as soon as the page is
            // constructed.
            App.PlayerCardsList.Add(ObjPlayerCards);
            TableBackground();
            RummyChatAndSettingIcon();
            RummyAddPlayerControls();
            // Must follow RummyAddPlayerControls, because the movers read Player1 to Player10 and
            // PlayerControlSet.
            AddEmojiMovers();
            AddRummyCardControl();
            AddIAmBAckBtn();
            GameTablePanel();
            AddPopups();
            InitializeComponent();
            TableInfo();
            // The hand's named views (ListItems, FramecloseTap, ...) are found from the page too.
            NameScope.SetNameScope(this, NameScope.GetNameScope(RummyCardControl));
            // Set last, so the code-built grid replaces whatever content InitializeComponent gave
            // the page.
            Content = MainGridLayout;
        }

        /// <summary>The emoji that PlayOtherPlayerEmoji flies from a seat: one image a seat, on it,
        /// shown while its EmojiMoverSrc is being sent.</summary>
        void AddEmojiMovers()
        {
            // Select is lazy, so the movers are made and added to PlayerControlSet only when
            // ToArray runs it, once. Each mover copies its seat's translation at that moment, so
            // the seats must already be positioned for the movers to sit on them.
            var movers = new[] { Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10 }.Select((seat, i) =>
            {
                var mover = new Image { Opacity = 0, IsVisible = false, InputTransparent = true, WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = seat.TranslationX, TranslationY = seat.TranslationY };
                // i is zero-based, so the n-th mover binds EmojiMoverSrc1 through EmojiMoverSrc10
                // on the page's binding context.
                mover.SetBinding(Image.SourceProperty, "EmojiMoverSrc" + (i + 1));
                // Visibility follows opacity: fading a mover to 0 hides it, and raising it above 0
                // shows it again. An animation therefore only has to change Opacity.
                mover.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Opacity)) mover.IsVisible = mover.Opacity > 0; };
                PlayerControlSet.Children.Add(mover);
                return mover;
            }).ToArray();
            (EmojiMover1, EmojiMover2, EmojiMover3, EmojiMover4, EmojiMover5) = (movers[0], movers[1], movers[2], movers[3], movers[4]);
            (EmojiMover6, EmojiMover7, EmojiMover8, EmojiMover9, EmojiMover10) = (movers[5], movers[6], movers[7], movers[8], movers[9]);
        }

        /// <summary>
        /// This is async void, so errors, including a null ObjChatBox, can only be handled by the
        /// catch below, which logs them.
        /// </summary>
        async void OnChatPopupClick()
        {
            try
            {
                // The flag is set before the await, so a second tap while the push is in progress
                // does not push the chat again.
                if (!ObjChatBox.IsPageOpen)
                {
                    ObjChatBox.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjChatBox);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RummyGameTableView-OnChatPopupClick " + ex.Message);
            }
        }

        Task ObjBaseGameTableAllCommandAction_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                // With no objBaseGameTable the command is dropped. The returned task is always
                // already complete.
                objBaseGameTable?.NotifyPlayerControl(e.playerSeatNo, e.command, e.objCommandDetails);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RummyGameTableView-ObjBaseGameTableAllCommandAction_UpdatePlayerControl " + ex.Message);
            }
            return Task.CompletedTask;
        }

        // Rummy raises none of these seat actions; they are the poker table's.
        void OnOpenPlayerSeatControlAction1() { }
        void OnMarkReserveTableAction1(string[] list) { }
        void OnSetReserveUnReserveAction1(int seat, bool reserve) { }
        void OnSetPlayerCardsAnimationAction1(string[] cards) { }
        void OnSetPlayerChipsAction1(int seat, double chips) { }
        void OnSetPlayerSeatControlAction1() { }
        /// <summary>As OnTopUp, for the seat GameServer reserved (CUSTOMCREDIT): its limits and the
        /// balance, no table credit yet, and the seat button shown.</summary>
        void OnOpenCustomCreditPopup()
        {
            try
            {
                // Copies the pending request into ObjCreditData, one object reused between calls.
                // The minimum limit doubles as BigBlind: limits 100 to 1000 give BigBlind 100.
                // TableCredit starts at 0.
                var request = ObjGameTablesViewModel.CreditRequest;
                ObjCreditData.Min_Limit = request.Min_Limit;
                ObjCreditData.Max_Limit = request.Max_Limit;
                ObjCreditData.Credit = request.Credit;
                ObjCreditData.IsManually = CreditPopupManually;
                ObjCreditData.TableCredit = 0;
                ObjCreditData.SeatNo = request.SeatNo;
                ObjCreditData.BigBlind = request.Min_Limit;
                OpenCreditPopup(ObjCreditData, true, 30);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnOpenCustomCreditPopup " + ex.Message);
            }
        }
        void OnSetTableRoundAction1(int a, int b, int c, int d) { }
        void OnSetRITTableRoundAction1(int a, int b, int c, int d) { }
        void OnSetDrawCommunityCards(int a, int b, int c, int d, int e) { }
    }
}
