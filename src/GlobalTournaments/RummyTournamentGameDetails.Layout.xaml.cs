/*
 * Builds the tournament details page in code: four tab buttons above four stacked, list-bound
 * content grids, plus a busy indicator and buttons.
 */
using CallaLio.LanguageHelpers;
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Lobby;
using CallaLio.Views.ActionButton;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GlobalTournaments
{
    public partial class RummyTournamentGameDetails : ContentPage
    {
        public RummyTournamentGameDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// All four content grids occupy the same grid cells, so they overlap one another.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("UTCTimeConverter", new UTCDateTimeToDeviceDateTimeConverterClubMTT());
            Resources.Add("InverseBoolConverter", new StringTobooleanConverterTournament());
            Resources.Add("WinnerTextColor", new EntryWinnerTextColorConverterTournament());
            Resources.Add("SetProfileImage", new ProfileImageFromURL());
            Resources.Add("CurrencyConverter", new CurrencyConverter());
            BackgroundColor = Color.FromRgb(15, 15, 15);

            var mainLayout = new RelativeLayout();

            var mainGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(16, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(26, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(22, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(22, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            // Close button
            var closeImage = new Image
            {
                WidthRequest = AnimationCLS.PopupClosebtnWidth,
                HeightRequest = AnimationCLS.PopupClosebtnHeight,
                Margin = new Thickness(5, 5, -5, 5),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(closeImage, 0);
            Grid.SetColumn(closeImage, 4);
            Grid.SetColumnSpan(closeImage, 2);
            closeImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            closeImage.GestureRecognizers.Add(closeTap);
            mainGrid.Children.Add(closeImage);

            // Title and tournament id
            var titleLabel = new Label
            {
                FontSize = App.DefaultFontSize22,
                Text = (string)new TranslateExtension { Text = "lblGameDetail" }.ProvideValue(null),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            Grid.SetColumnSpan(titleLabel, 7);
            mainGrid.Children.Add(titleLabel);

            var tournamentIdLabel = new Label
            {
                FontSize = App.DefaultFontSize15,
                TextColor = Color.FromRgb(180, 230, 217),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(tournamentIdLabel, 1);
            Grid.SetColumn(tournamentIdLabel, 0);
            Grid.SetColumnSpan(tournamentIdLabel, 7);
            tournamentIdLabel.SetBinding(Label.TextProperty, new Binding("TourID", stringFormat: "Tournament ID : {0}"));
            mainGrid.Children.Add(tournamentIdLabel);

            // Details tab
            ImgRummyDetails = new Image { Aspect = Aspect.Fill, Source = "TabBtn1", Opacity = 0 };
            Grid.SetRow(ImgRummyDetails, 2);
            Grid.SetColumn(ImgRummyDetails, 2);
            var detailsImageTap = new TapGestureRecognizer();
            detailsImageTap.Tapped += OnDetailsTab;
            ImgRummyDetails.GestureRecognizers.Add(detailsImageTap);
            mainGrid.Children.Add(ImgRummyDetails);

            ImgRummyDetails1 = new Image { Aspect = Aspect.Fill, Source = "TabBtn1_Over", Opacity = 1 };
            Grid.SetRow(ImgRummyDetails1, 2);
            Grid.SetColumn(ImgRummyDetails1, 2);
            var detailsOverTap = new TapGestureRecognizer();
            detailsOverTap.Tapped += OnDetailsTab;
            ImgRummyDetails1.GestureRecognizers.Add(detailsOverTap);
            mainGrid.Children.Add(ImgRummyDetails1);

            lblRummyDetailsTxt = new Label
            {
                FontSize = App.DefaultFontSize15,
                Text = "Details",
                Opacity = 1,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(lblRummyDetailsTxt, 2);
            Grid.SetColumn(lblRummyDetailsTxt, 2);
            var detailsLabelTap = new TapGestureRecognizer();
            detailsLabelTap.Tapped += OnDetailsTab;
            lblRummyDetailsTxt.GestureRecognizers.Add(detailsLabelTap);
            mainGrid.Children.Add(lblRummyDetailsTxt);

            // Structure tab
            ImgRummyEntries = new Image { Aspect = Aspect.Fill, Source = "TabBtn2", Opacity = 1 };
            Grid.SetRow(ImgRummyEntries, 2);
            Grid.SetColumn(ImgRummyEntries, 3);
            var entriesImageTap = new TapGestureRecognizer();
            entriesImageTap.Tapped += OnEntriesTab;
            ImgRummyEntries.GestureRecognizers.Add(entriesImageTap);
            mainGrid.Children.Add(ImgRummyEntries);

            ImgRummyEntries1 = new Image { Aspect = Aspect.Fill, Source = "TabBtn2_Over", Opacity = 0 };
            Grid.SetRow(ImgRummyEntries1, 2);
            Grid.SetColumn(ImgRummyEntries1, 3);
            var entriesOverTap = new TapGestureRecognizer();
            entriesOverTap.Tapped += OnEntriesTab;
            ImgRummyEntries1.GestureRecognizers.Add(entriesOverTap);
            mainGrid.Children.Add(ImgRummyEntries1);

            EntrRummylbl = new Label
            {
                FontSize = App.DefaultFontSize15,
                Text = "Structure",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(EntrRummylbl, 2);
            Grid.SetColumn(EntrRummylbl, 3);
            var entriesLabelTap = new TapGestureRecognizer();
            entriesLabelTap.Tapped += OnEntriesTab;
            EntrRummylbl.GestureRecognizers.Add(entriesLabelTap);
            mainGrid.Children.Add(EntrRummylbl);

            // Players tab
            ImgRummyTable = new Image { Aspect = Aspect.Fill, Source = "TabBtn2", Opacity = 1 };
            Grid.SetRow(ImgRummyTable, 2);
            Grid.SetColumn(ImgRummyTable, 4);
            var tableImageTap = new TapGestureRecognizer();
            tableImageTap.Tapped += OnTableTab;
            ImgRummyTable.GestureRecognizers.Add(tableImageTap);
            mainGrid.Children.Add(ImgRummyTable);

            ImgRummyTable1 = new Image { Aspect = Aspect.Fill, Source = "TabBtn2_Over", Opacity = 0 };
            Grid.SetRow(ImgRummyTable1, 2);
            Grid.SetColumn(ImgRummyTable1, 4);
            var tableOverTap = new TapGestureRecognizer();
            tableOverTap.Tapped += OnTableTab;
            ImgRummyTable1.GestureRecognizers.Add(tableOverTap);
            mainGrid.Children.Add(ImgRummyTable1);

            TableRummylbl = new Label
            {
                FontSize = App.DefaultFontSize15,
                Text = "Players",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(TableRummylbl, 2);
            Grid.SetColumn(TableRummylbl, 4);
            var tableLabelTap = new TapGestureRecognizer();
            tableLabelTap.Tapped += OnTableTab;
            TableRummylbl.GestureRecognizers.Add(tableLabelTap);
            mainGrid.Children.Add(TableRummylbl);

            // Prizes tab
            ImgRummyRewards = new Image { Aspect = Aspect.Fill, Source = "TabBtn3", Opacity = 1 };
            Grid.SetRow(ImgRummyRewards, 2);
            Grid.SetColumn(ImgRummyRewards, 5);
            var rewardsImageTap = new TapGestureRecognizer();
            rewardsImageTap.Tapped += OnBlindTab;
            ImgRummyRewards.GestureRecognizers.Add(rewardsImageTap);
            mainGrid.Children.Add(ImgRummyRewards);

            ImgRummyRewards1 = new Image { Aspect = Aspect.Fill, Source = "TabBtn3_Over", Opacity = 0 };
            Grid.SetRow(ImgRummyRewards1, 2);
            Grid.SetColumn(ImgRummyRewards1, 5);
            var rewardsOverTap = new TapGestureRecognizer();
            rewardsOverTap.Tapped += OnBlindTab;
            ImgRummyRewards1.GestureRecognizers.Add(rewardsOverTap);
            mainGrid.Children.Add(ImgRummyRewards1);

            RewardsRummyTxt = new Label
            {
                FontSize = App.DefaultFontSize15,
                Text = "Prizes",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(RewardsRummyTxt, 2);
            Grid.SetColumn(RewardsRummyTxt, 5);
            var rewardsLabelTap = new TapGestureRecognizer();
            rewardsLabelTap.Tapped += OnBlindTab;
            RewardsRummyTxt.GestureRecognizers.Add(rewardsLabelTap);
            mainGrid.Children.Add(RewardsRummyTxt);

            // Details content
            RummyDetailsGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(RummyDetailsGrid, 4);
            Grid.SetColumn(RummyDetailsGrid, 1);
            Grid.SetRowSpan(RummyDetailsGrid, 4);
            Grid.SetColumnSpan(RummyDetailsGrid, 6);
            RelativeLayout.SetHeightConstraint(RummyDetailsGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(RummyDetailsGrid, Constraint.RelativeToParent(parent => parent.Width));

            RummyTourneyDetailsList = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                BackgroundColor = Color.Transparent,
                IsVisible = true,
                IsPullToRefreshEnabled = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Color.Transparent,
                HasUnevenRows = true
            };
            RummyTourneyDetailsList.SetValue(BiDi.MarginProperty, new Thickness(0, 25, 0, 0));
            RummyTourneyDetailsList.SetBinding(ListView.ItemsSourceProperty, new Binding("RummyTournamentDetails"));
            RummyTourneyDetailsList.Margin = new Thickness(0, 0, 0, -2);
            var detailsTemplateLoader = new DetailsTemplateLoader { root = this };
            var detailsTemplate = new DataTemplate(detailsTemplateLoader.LoadDataTemplate);
            detailsTemplateLoader.parentValues = new object[] { detailsTemplate, RummyTourneyDetailsList, RummyDetailsGrid, mainGrid, mainLayout, this };
            RummyTourneyDetailsList.ItemTemplate = detailsTemplate;
            RummyDetailsGrid.Children.Add(RummyTourneyDetailsList);
            mainGrid.Children.Add(RummyDetailsGrid);

            // Structure content
            RummyStructureGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(RummyStructureGrid, 4);
            Grid.SetColumn(RummyStructureGrid, 1);
            Grid.SetRowSpan(RummyStructureGrid, 4);
            Grid.SetColumnSpan(RummyStructureGrid, 6);
            RelativeLayout.SetHeightConstraint(RummyStructureGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(RummyStructureGrid, Constraint.RelativeToParent(parent => parent.Width));
            var structureHeaderRow = new RowDefinition();
            structureHeaderRow.SetValue(BiDi.RowHeightProperty, new GridLength(100));
            RummyStructureGrid.RowDefinitions.Add(structureHeaderRow);
            var structureListRow = new RowDefinition();
            structureListRow.SetValue(BiDi.RowHeightProperty, GridLength.Star);
            RummyStructureGrid.RowDefinitions.Add(structureListRow);
            RummyStructureGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var structureHeaderGrid = new Grid();
            Grid.SetRow(structureHeaderGrid, 0);
            Grid.SetColumn(structureHeaderGrid, 0);
            structureHeaderGrid.SetValue(BiDi.MarginProperty, new Thickness(12, 0, 0, 0));
            var structureHeaderGridRow = new RowDefinition();
            structureHeaderGridRow.SetValue(BiDi.RowHeightProperty, new GridLength(120));
            structureHeaderGrid.RowDefinitions.Add(structureHeaderGridRow);
            structureHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            structureHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28.33, GridUnitType.Star) });
            structureHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28.33, GridUnitType.Star) });
            structureHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28.33, GridUnitType.Star) });

            var roundLabel = new Label { FontSize = App.DefaultFontSize14, Text = "Round", TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(roundLabel, 0);
            Grid.SetColumn(roundLabel, 0);
            structureHeaderGrid.Children.Add(roundLabel);
            var durationLabel = new Label { FontSize = App.DefaultFontSize14, Text = "Duration", TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(durationLabel, 0);
            Grid.SetColumn(durationLabel, 1);
            structureHeaderGrid.Children.Add(durationLabel);
            var structurePlayersLabel = new Label { FontSize = App.DefaultFontSize14, Text = "Players", TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start };
            Grid.SetRow(structurePlayersLabel, 0);
            Grid.SetColumn(structurePlayersLabel, 2);
            structureHeaderGrid.Children.Add(structurePlayersLabel);
            var qualifierLabel = new Label { FontSize = App.DefaultFontSize14, Text = "Qualifier", TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start };
            Grid.SetRow(qualifierLabel, 0);
            Grid.SetColumn(qualifierLabel, 3);
            structureHeaderGrid.Children.Add(qualifierLabel);
            RummyStructureGrid.Children.Add(structureHeaderGrid);

            RummyTourneyStructureList = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                BackgroundColor = Color.Transparent,
                IsVisible = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Color.Transparent,
                HasUnevenRows = true
            };
            Grid.SetRow(RummyTourneyStructureList, 1);
            Grid.SetColumn(RummyTourneyStructureList, 0);
            RummyTourneyStructureList.SetValue(BiDi.MarginProperty, new Thickness(0, 40, 0, 0));
            RummyTourneyStructureList.SetBinding(ListView.ItemsSourceProperty, new Binding("RummyTournamentStructure"));
            var structureTemplateLoader = new StructureTemplateLoader { root = this };
            var structureTemplate = new DataTemplate(structureTemplateLoader.LoadDataTemplate);
            structureTemplateLoader.parentValues = new object[] { structureTemplate, RummyTourneyStructureList, RummyStructureGrid, mainGrid, mainLayout, this };
            RummyTourneyStructureList.ItemTemplate = structureTemplate;
            RummyStructureGrid.Children.Add(RummyTourneyStructureList);
            mainGrid.Children.Add(RummyStructureGrid);

            // Players content
            RummyPlayersGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(RummyPlayersGrid, 4);
            Grid.SetColumn(RummyPlayersGrid, 1);
            Grid.SetRowSpan(RummyPlayersGrid, 4);
            Grid.SetColumnSpan(RummyPlayersGrid, 6);
            RelativeLayout.SetHeightConstraint(RummyPlayersGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(RummyPlayersGrid, Constraint.RelativeToParent(parent => parent.Width));
            var playersHeaderRow = new RowDefinition();
            playersHeaderRow.SetValue(BiDi.RowHeightProperty, new GridLength(100));
            RummyPlayersGrid.RowDefinitions.Add(playersHeaderRow);
            var playersListRow = new RowDefinition();
            playersListRow.SetValue(BiDi.RowHeightProperty, GridLength.Star);
            RummyPlayersGrid.RowDefinitions.Add(playersListRow);
            RummyPlayersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var playersHeaderGrid = new Grid();
            Grid.SetRow(playersHeaderGrid, 0);
            Grid.SetColumn(playersHeaderGrid, 0);
            playersHeaderGrid.SetValue(BiDi.MarginProperty, new Thickness(12, 0, 0, 0));
            var playersHeaderGridRow = new RowDefinition();
            playersHeaderGridRow.SetValue(BiDi.RowHeightProperty, new GridLength(120));
            playersHeaderGrid.RowDefinitions.Add(playersHeaderGridRow);
            playersHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
            playersHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.34, GridUnitType.Star) });
            playersHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });

            var playersPositionLabel = new Label { FontSize = App.DefaultFontSize14, Text = "Position", TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(playersPositionLabel, 0);
            Grid.SetColumn(playersPositionLabel, 0);
            playersHeaderGrid.Children.Add(playersPositionLabel);
            var playerNameLabel = new Label { FontSize = App.DefaultFontSize14, Text = "Player Name", TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(playerNameLabel, 0);
            Grid.SetColumn(playerNameLabel, 1);
            playersHeaderGrid.Children.Add(playerNameLabel);
            var statusLabel = new Label { FontSize = App.DefaultFontSize14, Text = "Status", TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(statusLabel, 0);
            Grid.SetColumn(statusLabel, 2);
            playersHeaderGrid.Children.Add(statusLabel);
            RummyPlayersGrid.Children.Add(playersHeaderGrid);

            RummyTourneyPlayersList = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                BackgroundColor = Color.Transparent,
                IsVisible = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Color.Transparent,
                HasUnevenRows = true
            };
            Grid.SetRow(RummyTourneyPlayersList, 1);
            Grid.SetColumn(RummyTourneyPlayersList, 0);
            RummyTourneyPlayersList.SetValue(BiDi.MarginProperty, new Thickness(0, 40, 0, 0));
            RummyTourneyPlayersList.SetBinding(ListView.ItemsSourceProperty, new Binding("RummyTournamentPlayers"));
            var playersTemplateLoader = new PlayersTemplateLoader { root = this };
            var playersTemplate = new DataTemplate(playersTemplateLoader.LoadDataTemplate);
            playersTemplateLoader.parentValues = new object[] { playersTemplate, RummyTourneyPlayersList, RummyPlayersGrid, mainGrid, mainLayout, this };
            RummyTourneyPlayersList.ItemTemplate = playersTemplate;
            RummyPlayersGrid.Children.Add(RummyTourneyPlayersList);
            mainGrid.Children.Add(RummyPlayersGrid);

            // Prizes content
            RummyPrizesGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(RummyPrizesGrid, 4);
            Grid.SetColumn(RummyPrizesGrid, 1);
            Grid.SetRowSpan(RummyPrizesGrid, 4);
            Grid.SetColumnSpan(RummyPrizesGrid, 6);
            RelativeLayout.SetHeightConstraint(RummyPrizesGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(RummyPrizesGrid, Constraint.RelativeToParent(parent => parent.Width));
            var prizesHeaderRow = new RowDefinition();
            prizesHeaderRow.SetValue(BiDi.RowHeightProperty, new GridLength(100));
            RummyPrizesGrid.RowDefinitions.Add(prizesHeaderRow);
            var prizesListRow = new RowDefinition();
            prizesListRow.SetValue(BiDi.RowHeightProperty, GridLength.Star);
            RummyPrizesGrid.RowDefinitions.Add(prizesListRow);
            RummyPrizesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var prizesHeaderGrid = new Grid();
            Grid.SetRow(prizesHeaderGrid, 0);
            Grid.SetColumn(prizesHeaderGrid, 0);
            prizesHeaderGrid.SetValue(BiDi.MarginProperty, new Thickness(12, 0, 0, 0));
            var prizesHeaderGridRow = new RowDefinition();
            prizesHeaderGridRow.SetValue(BiDi.RowHeightProperty, new GridLength(120));
            prizesHeaderGrid.RowDefinitions.Add(prizesHeaderGridRow);
            prizesHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            prizesHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            prizesHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            prizesHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            var prizesPositionLabel = new Label { FontSize = App.DefaultFontSize14, Text = "Position", TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(prizesPositionLabel, 0);
            Grid.SetColumn(prizesPositionLabel, 0);
            prizesHeaderGrid.Children.Add(prizesPositionLabel);
            var prizeLabel = new Label { FontSize = App.DefaultFontSize14, Text = "Prize", TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(prizeLabel, 0);
            Grid.SetColumn(prizeLabel, 1);
            prizesHeaderGrid.Children.Add(prizeLabel);
            var inRoundLabel = new Label { FontSize = App.DefaultFontSize14, Text = "In Round", TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(inRoundLabel, 0);
            Grid.SetColumn(inRoundLabel, 2);
            prizesHeaderGrid.Children.Add(inRoundLabel);
            var prizesPlayersLabel = new Label { FontSize = App.DefaultFontSize14, Text = "Players", TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(prizesPlayersLabel, 0);
            Grid.SetColumn(prizesPlayersLabel, 3);
            prizesHeaderGrid.Children.Add(prizesPlayersLabel);
            RummyPrizesGrid.Children.Add(prizesHeaderGrid);

            RummyTourneyPrizesList = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                BackgroundColor = Color.Transparent,
                IsVisible = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Color.Transparent,
                HasUnevenRows = true
            };
            Grid.SetRow(RummyTourneyPrizesList, 1);
            Grid.SetColumn(RummyTourneyPrizesList, 0);
            RummyTourneyPrizesList.SetValue(BiDi.MarginProperty, new Thickness(0, 40, 0, 0));
            RummyTourneyPrizesList.SetBinding(ListView.ItemsSourceProperty, new Binding("RummyTournamentPrizes"));
            var prizesTemplateLoader = new PrizesTemplateLoader { root = this };
            var prizesTemplate = new DataTemplate(prizesTemplateLoader.LoadDataTemplate);
            prizesTemplateLoader.parentValues = new object[] { prizesTemplate, RummyTourneyPrizesList, RummyPrizesGrid, mainGrid, mainLayout, this };
            RummyTourneyPrizesList.ItemTemplate = prizesTemplate;
            RummyPrizesGrid.Children.Add(RummyTourneyPrizesList);
            mainGrid.Children.Add(RummyPrizesGrid);

            // Busy indicator
            RummyActPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            Grid.SetRow(RummyActPageLoder, 0);
            Grid.SetRowSpan(RummyActPageLoder, 10);
            Grid.SetColumn(RummyActPageLoder, 0);
            Grid.SetColumnSpan(RummyActPageLoder, 8);
            RummyActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            RummyActPageLoder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            mainGrid.Children.Add(RummyActPageLoder);

            // Buttons
            ImgRummyInviteFriends = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(ImgRummyInviteFriends, 9);
            Grid.SetColumn(ImgRummyInviteFriends, 0);
            Grid.SetColumnSpan(ImgRummyInviteFriends, 4);
            ImgRummyInviteFriends.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank2"));
            ImgRummyInviteFriends.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            ImgRummyInviteFriends.Completed += OnBtnInviteFriends;
            ImgRummyInviteFriends.WidthRequest = AnimationCLS.BtnWidth500;
            ImgRummyInviteFriends.HeightRequest = AnimationCLS.BtnHeight110;
            ImgRummyInviteFriends.SetValue(SubmitImage.LabelTextProperty, "Invite friends");
            ImgRummyInviteFriends.SetValue(SubmitImage.RegularScaleProperty, 1d);
            ImgRummyInviteFriends.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            ImgRummyInviteFriends.IsVisible = false;
            mainGrid.Children.Add(ImgRummyInviteFriends);

            RummyObserveTableButton = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(RummyObserveTableButton, 9);
            Grid.SetColumn(RummyObserveTableButton, 0);
            Grid.SetColumnSpan(RummyObserveTableButton, 8);
            RummyObserveTableButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            RummyObserveTableButton.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            RummyObserveTableButton.Completed += OnBtnTournamentStatus;
            RummyObserveTableButton.BackgroundColor = Color.Transparent;
            RummyObserveTableButton.WidthRequest = AnimationCLS.BtnWidth500;
            RummyObserveTableButton.HeightRequest = AnimationCLS.BtnHeight110;
            RummyObserveTableButton.SetBinding(SubmitImage.LabelTextProperty, new Binding("TournamentState", source: App.objMainUserViewModel));
            RummyObserveTableButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
            RummyObserveTableButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            mainGrid.Children.Add(RummyObserveTableButton);

            ((System.Collections.Generic.ICollection<View>)mainLayout.Children).Add(mainGrid);
            Content = mainLayout;
        }
    }
}
