/*
 * Declares the named controls that the page's layout code assigns: tab header images and labels, a
 * grid and a list for each of the four tabs, a loader and two buttons. It also declares one loader
 * class for the row template of each list. Each loader holds the page as root along with a
 * parentValues array, and its LoadDataTemplate returns a new row view on every call. The details,
 * structure and players loaders hand the work to builders on the page. The prizes loader builds
 * its own four-column row.
 */
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using CallaLio.Views.ActionButton;
using Xamarin.Forms;

namespace CallaLio.Views.GlobalTournaments
{
    /// <summary>
    /// The named views that RummyTournamentGameDetails's InitializeComponent (.Layout) builds, and the
    /// row templates of its four lists.
    /// </summary>
    public partial class RummyTournamentGameDetails
    {
        /// <summary>
        /// Each tab header has two images and a label.
        /// </summary>
        private Image ImgRummyDetails;
        private Image ImgRummyDetails1;
        private Label lblRummyDetailsTxt;
        private Image ImgRummyEntries;
        private Image ImgRummyEntries1;
        private Label EntrRummylbl;
        private Image ImgRummyTable;
        private Image ImgRummyTable1;
        private Label TableRummylbl;
        private Image ImgRummyRewards;
        private Image ImgRummyRewards1;
        private Label RewardsRummyTxt;
        /// <summary>
        /// Each tab has its own grid and list: details, structure, players and prizes.
        /// </summary>
        private Grid RummyDetailsGrid;
        private ListView RummyTourneyDetailsList;
        private Grid RummyStructureGrid;
        private ListView RummyTourneyStructureList;
        private Grid RummyPlayersGrid;
        private ListView RummyTourneyPlayersList;
        private Grid RummyPrizesGrid;
        private ListView RummyTourneyPrizesList;
        private ActivityIndicator RummyActPageLoder;
        private SubmitImage ImgRummyInviteFriends;
        private SubmitImage RummyObserveTableButton;

        /// <summary>Details tab row: ColumnName, ColumnData (.DetailsTemplate).</summary>
        private sealed class DetailsTemplateLoader
        {
            internal RummyTournamentGameDetails root;
            internal object[] parentValues;
            /// <summary>
            /// This call goes through root, so root must be set before the list asks for a row, and
            /// CreateContent makes a new view on each call.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateTourneyDetailsItemTemplate().CreateContent();
        }

        /// <summary>Structure tab row: Round, Duration, Players, Qualifier (.StructureTemplate).</summary>
        private sealed class StructureTemplateLoader
        {
            internal RummyTournamentGameDetails root;
            internal object[] parentValues;
            /// <summary>
            /// This also depends on root being set, and it uses the page's LoadDataTemplate for the
            /// structure rows.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }

        /// <summary>Players tab row: Position, PlayerName, Status (.PlayersTemplate).</summary>
        private sealed class PlayersTemplateLoader
        {
            internal RummyTournamentGameDetails root;
            internal object[] parentValues;
            /// <summary>
            /// This loader calls the row builder without going through root.
            /// </summary>
            internal object LoadDataTemplate() => CreatePlayerRowTemplate().CreateContent();
        }

        /// <summary>
        /// Prizes tab row: Rank, PrizeValue, InRound, NickName in four equal columns, the row of
        /// the left-out RummyTournamentGameDetails.xaml.
        /// </summary>
        private sealed class PrizesTemplateLoader
        {
            internal RummyTournamentGameDetails root;
            internal object[] parentValues;
            internal object LoadDataTemplate()
            {
                var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0, BackgroundColor = Color.FromRgb(33, 33, 33), Margin = new Thickness(0, 2) };
                // Four columns of 25 stars each give every field a quarter of the row width.
                for (int i = 0; i < 4; i++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.RowHeight70PX });
                // Each label is placed by the column index passed with its field name, with the
                // fields running left to right from 0 to 3.
                grid.Children.Add(CreateCellLabel("Rank", 0));
                grid.Children.Add(CreateCellLabel("PrizeValue", 1));
                grid.Children.Add(CreateCellLabel("InRound", 2));
                grid.Children.Add(CreateCellLabel("NickName", 3));
                return new RippleViewCell { View = grid };
            }
        }
    }
}
