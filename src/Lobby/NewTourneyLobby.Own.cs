/*
 * Declares the fields through which NewTourneyLobby's code reaches its layout. On the poker side
 * these are the tourney grid, game tabs held as a normal and an _Over image, two tourney lists, a
 * loader, an empty-state image, the filter panel and a swipe hint. On the rummy side they are a
 * grid with All, Free and Cash tabs as on and off images, a list and a loader. The nested
 * RummyRowTemplate part adds the parent chain its rows use.
 */
using CallaLio.NativeControls;
using CallaLio.Views.Menu;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;

namespace CallaLio.Views.Lobby
{
    /// <summary>
    /// The named views that NewTourneyLobby's InitializeComponent (NewTourneyLobby.cs) builds.
    /// </summary>
    public partial class NewTourneyLobby
    {
        private ContentPage ContentPageLobby;
        private Grid gridPokerTournament;
        private Image GameMenuBG;
        private Image BtnOmaha;
        private Image BtnOmaha_Over;
        private Image BtnTexas;
        private Image BtnTexas_Over;
        private Image BtnAllGames;
        private Image BtnAllGames_Over;
        private Image BtnFilter;
        private ListView TourneyList1;
        private FlowListView TourneyList2;
        private ActivityIndicator ActPageLoder;
        private Image ImgNoDataFound;
        /// <summary>
        /// This is the TourneyFilters panel; its Apply button raises ItemClicked_Reset.
        /// </summary>
        private TourneyFilters TourneyFilterOption;
        private NativeLabel lblGeastureLable;
        private Image IconSwipeDownGesture;
        private Grid gridRummyTournament;
        private Image ImgAllOn;
        private Image ImgAllOff;
        private Image ImgFreeOn;
        private Image ImgFreeOff;
        private Image ImgCashOn;
        private Image ImgCashOff;
        private Label lblAllTab;
        private Label lblFreeTab;
        private Label lblCashTab;
        private ListView RummyTourneyList;
        private ActivityIndicator RummyActPageLoder;

        private sealed partial class RummyRowTemplate
        {
            /// <summary>The elements whose resources the row's converters are looked up in, nearest first.</summary>
            internal object[] parentValues;
        }
    }
}
