/*
 * Builds the popup in code, with date-range, game-type and won/lost/all filters, a search button
 * and a hand list, each bound by name to the view model; the calendar and game-type list start
 * hidden.
 */
using CallaLio.UtilityClasses;
using CallaLio.Views.ActionButton;
using CallaLio.Views.Menu;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;
using CalendarView = XamForms.Controls.Calendar;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectHandForVisualizer : PopupPage
    {
        public SelectHandForVisualizer()
        {
            InitializeComponent();
            BindingContext = vm;
        }

        /// <summary>
        /// The transparent right column (20 of 100 stars) closes the popup when tapped.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "HHFaceCards", new HandVisualizerWinCards() },
                { "HHFaceCardsVisibility", new HandVisualizerWinCardsVisibility() },
                { "BigNumberToKMBConverter", new BigNumberToKMBConverter() }
            };
            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Left,
                PositionOut = MoveAnimationOptions.Left,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var relativeLayout = new RelativeLayout();

            var mainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var closeArea = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                CornerRadius = new CornerRadius(0)
            };
            Grid.SetRow(closeArea, 0);
            Grid.SetColumn(closeArea, 1);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            closeArea.GestureRecognizers.Add(closeTap);
            mainGrid.Children.Add(closeArea);

            var panelBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#1D1D1D")
            };
            Grid.SetRow(panelBackground, 0);
            Grid.SetColumn(panelBackground, 0);
            panelBackground.SetValue(RoundedBox.CornerRadiusProperty, 0d);
            panelBackground.SetValue(RoundedBox.BorderColorProperty, Color.Transparent);
            panelBackground.SetValue(RoundedBox.BorderThicknessProperty, 0);
            mainGrid.Children.Add(panelBackground);

            var panelGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            Grid.SetRow(panelGrid, 0);
            Grid.SetColumn(panelGrid, 0);
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(94, GridUnitType.Star) });
            panelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var headerBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#111111")
            };
            Grid.SetRow(headerBackground, 0);
            Grid.SetColumn(headerBackground, 0);
            headerBackground.SetValue(RoundedBox.CornerRadiusProperty, 0d);
            headerBackground.SetValue(RoundedBox.BorderColorProperty, Color.Transparent);
            headerBackground.SetValue(RoundedBox.BorderThicknessProperty, 0);
            panelGrid.Children.Add(headerBackground);

            var titleLabel = new Label
            {
                Text = "HAND REPLAYER",
                TextColor = Color.White,
                FontSize = App.DefaultFontSize19,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            panelGrid.Children.Add(titleLabel);

            var contentGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            Grid.SetRow(contentGrid, 1);
            Grid.SetColumn(contentGrid, 0);
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(69, GridUnitType.Star) });

            var fromDateBackground = new Image
            {
                Source = "VisualizerDateBg.png",
                HeightRequest = 33,
                WidthRequest = 127,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(3, 0, -3, 0)
            };
            Grid.SetRow(fromDateBackground, 0);
            Grid.SetColumn(fromDateBackground, 1);
            Grid.SetColumnSpan(fromDateBackground, 2);
            contentGrid.Children.Add(fromDateBackground);

            lblFromDate = new Label
            {
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(13, 0, 0, 0)
            };
            Grid.SetRow(lblFromDate, 0);
            Grid.SetColumn(lblFromDate, 1);
            Grid.SetColumnSpan(lblFromDate, 2);
            lblFromDate.SetBinding(Label.TextProperty, "V_StartDate");
            contentGrid.Children.Add(lblFromDate);

            var toLabel = new Label
            {
                Text = "To",
                TextColor = Color.White,
                FontSize = App.DefaultFontSize16,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(toLabel, 0);
            Grid.SetColumn(toLabel, 0);
            Grid.SetColumnSpan(toLabel, 6);
            contentGrid.Children.Add(toLabel);

            var toDateBackground = new Image
            {
                Source = "VisualizerDateBg.png",
                HeightRequest = 33,
                WidthRequest = 127,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(-3, 0, 3, 0)
            };
            Grid.SetRow(toDateBackground, 0);
            Grid.SetColumn(toDateBackground, 3);
            Grid.SetColumnSpan(toDateBackground, 2);
            contentGrid.Children.Add(toDateBackground);

            lblToDate = new Label
            {
                FontSize = App.DefaultFontSize14,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 40, 0)
            };
            Grid.SetRow(lblToDate, 0);
            Grid.SetColumn(lblToDate, 3);
            Grid.SetColumnSpan(lblToDate, 2);
            lblToDate.SetBinding(Label.TextProperty, "V_EndDate");
            contentGrid.Children.Add(lblToDate);

            var fromDateTapArea = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(fromDateTapArea, 0);
            Grid.SetColumn(fromDateTapArea, 0);
            Grid.SetColumnSpan(fromDateTapArea, 3);
            fromDateTapArea.SetBinding(IsEnabledProperty, "EnableVisualizerFilters");
            var fromDateTap = new TapGestureRecognizer();
            fromDateTap.Tapped += OnShowCalendar;
            fromDateTapArea.GestureRecognizers.Add(fromDateTap);
            contentGrid.Children.Add(fromDateTapArea);

            var toDateTapArea = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(toDateTapArea, 0);
            Grid.SetColumn(toDateTapArea, 3);
            Grid.SetColumnSpan(toDateTapArea, 3);
            toDateTapArea.SetBinding(IsEnabledProperty, "EnableVisualizerFilters");
            var toDateTap = new TapGestureRecognizer();
            toDateTap.Tapped += OnShowCalendarForEndDate;
            toDateTapArea.GestureRecognizers.Add(toDateTap);
            contentGrid.Children.Add(toDateTapArea);

            var gameTypeBackground = new Image
            {
                Source = "VisualizerCmbBg.png",
                WidthRequest = 420,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(gameTypeBackground, 1);
            Grid.SetColumn(gameTypeBackground, 1);
            Grid.SetColumnSpan(gameTypeBackground, 4);
            gameTypeBackground.SetBinding(IsEnabledProperty, "EnableVisualizerFilters");
            var gameTypeBackgroundTap = new TapGestureRecognizer();
            gameTypeBackgroundTap.Tapped += OnShowGameTypeList;
            gameTypeBackground.GestureRecognizers.Add(gameTypeBackgroundTap);
            contentGrid.Children.Add(gameTypeBackground);

            lblGameType = new Label
            {
                FontSize = App.DefaultFontSize16,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblGameType, 1);
            Grid.SetColumn(lblGameType, 1);
            Grid.SetColumnSpan(lblGameType, 4);
            lblGameType.SetBinding(Label.TextProperty, "SelectedGameName");
            lblGameType.SetBinding(IsEnabledProperty, "EnableVisualizerFilters");
            var gameTypeLabelTap = new TapGestureRecognizer();
            gameTypeLabelTap.Tapped += OnShowGameTypeList;
            lblGameType.GestureRecognizers.Add(gameTypeLabelTap);
            contentGrid.Children.Add(lblGameType);

            var handFilterGrid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 2, 0, -2)
            };
            Grid.SetRow(handFilterGrid, 2);
            Grid.SetColumn(handFilterGrid, 1);
            Grid.SetColumnSpan(handFilterGrid, 4);
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
            handFilterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var wonHandsImage = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(wonHandsImage, 0);
            Grid.SetColumn(wonHandsImage, 0);
            wonHandsImage.SetBinding(Image.SourceProperty, "MyWonHandImageSource");
            wonHandsImage.SetBinding(IsEnabledProperty, "EnableVisualizerFilters");
            var wonHandsTap = new TapGestureRecognizer();
            wonHandsTap.Tapped += OnWonHandsTap;
            wonHandsImage.GestureRecognizers.Add(wonHandsTap);
            handFilterGrid.Children.Add(wonHandsImage);

            var lostHandsImage = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(lostHandsImage, 0);
            Grid.SetColumn(lostHandsImage, 1);
            lostHandsImage.SetBinding(Image.SourceProperty, "MyLostHandImageSource");
            lostHandsImage.SetBinding(IsEnabledProperty, "EnableVisualizerFilters");
            var lostHandsTap = new TapGestureRecognizer();
            lostHandsTap.Tapped += OnLostHandsTap;
            lostHandsImage.GestureRecognizers.Add(lostHandsTap);
            handFilterGrid.Children.Add(lostHandsImage);

            var allHandsImage = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(allHandsImage, 0);
            Grid.SetColumn(allHandsImage, 2);
            allHandsImage.SetBinding(Image.SourceProperty, "AllHandsImageSource");
            allHandsImage.SetBinding(IsEnabledProperty, "EnableVisualizerFilters");
            var allHandsTap = new TapGestureRecognizer();
            allHandsTap.Tapped += OnAllHandsTap;
            allHandsImage.GestureRecognizers.Add(allHandsTap);
            handFilterGrid.Children.Add(allHandsImage);

            contentGrid.Children.Add(handFilterGrid);

            btnSearch = new SubmitImage
            {
                WidthRequest = 420,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(btnSearch, 3);
            Grid.SetColumn(btnSearch, 1);
            Grid.SetColumnSpan(btnSearch, 4);
            btnSearch.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("VisualizerBtnSearch.png"));
            btnSearch.SetValue(SubmitImage.RegularScaleProperty, 1d);
            btnSearch.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            btnSearch.Completed += OnSearch_TouchCompleted;
            btnSearch.SetBinding(IsEnabledProperty, "EnableVisualizerFilters");
            contentGrid.Children.Add(btnSearch);

            var listHeaderBackground = new BoxView
            {
                BackgroundColor = Color.FromHex("#000000"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(listHeaderBackground, 4);
            Grid.SetColumn(listHeaderBackground, 1);
            Grid.SetColumnSpan(listHeaderBackground, 4);
            contentGrid.Children.Add(listHeaderBackground);

            var handHeader = new Label
            {
                TextColor = Color.White,
                Text = "Hand",
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = App.DefaultFontSize14,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                Margin = new Thickness(4, 0, 0, 0)
            };
            Grid.SetRow(handHeader, 4);
            Grid.SetColumn(handHeader, 1);
            contentGrid.Children.Add(handHeader);

            var winnersHeader = new Label
            {
                TextColor = Color.White,
                Text = "Winner(s)",
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = App.DefaultFontSize14,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap
            };
            Grid.SetRow(winnersHeader, 4);
            Grid.SetColumn(winnersHeader, 2);
            contentGrid.Children.Add(winnersHeader);

            var potHeader = new Label
            {
                TextColor = Color.White,
                Text = "Pot",
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = App.DefaultFontSize14,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap
            };
            Grid.SetRow(potHeader, 4);
            Grid.SetColumn(potHeader, 3);
            contentGrid.Children.Add(potHeader);

            var cardsHeader = new Label
            {
                TextColor = Color.White,
                Text = "Cards",
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = App.DefaultFontSize14,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(-2, 0, 2, 0),
                LineBreakMode = LineBreakMode.NoWrap
            };
            Grid.SetRow(cardsHeader, 4);
            Grid.SetColumn(cardsHeader, 4);
            contentGrid.Children.Add(cardsHeader);

            HandDetailList = new ListView
            {
                BackgroundColor = Color.FromHex("#292D33"),
                Margin = new Thickness(0, 0, 0, 10),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Start,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            Grid.SetRow(HandDetailList, 5);
            Grid.SetColumn(HandDetailList, 1);
            Grid.SetColumnSpan(HandDetailList, 4);
            HandDetailList.ItemTapped += Handle_ItemTapped;
            var cellTemplateLoader = new HandDetailCellTemplate { root = this };
            var cellTemplate = new DataTemplate(cellTemplateLoader.LoadDataTemplate);
            cellTemplateLoader.parentValues = new object[] { cellTemplate, HandDetailList, contentGrid, panelGrid, mainGrid, relativeLayout, this };
            HandDetailList.ItemTemplate = cellTemplate;
            contentGrid.Children.Add(HandDetailList);

            ObjGameTypeList = new GameTypeList
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(ObjGameTypeList, 2);
            Grid.SetRowSpan(ObjGameTypeList, 4);
            Grid.SetColumn(ObjGameTypeList, 1);
            Grid.SetColumnSpan(ObjGameTypeList, 4);
            ObjGameTypeList.OnSelectGameType += ObjGameTypeList_OnSelectGameType;
            ObjGameTypeList.IsVisible = false;
            contentGrid.Children.Add(ObjGameTypeList);

            CalendarCtrl = new CalendarView
            {
                IsVisible = false,
                BackgroundColor = Color.FromHex("#212029"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(CalendarCtrl, 1);
            Grid.SetRowSpan(CalendarCtrl, 5);
            Grid.SetColumn(CalendarCtrl, 1);
            Grid.SetColumnSpan(CalendarCtrl, 4);
            CalendarCtrl.SetValue(CalendarView.DatesBackgroundColorProperty, Color.FromHex("#212029"));
            CalendarCtrl.SetValue(CalendarView.DatesTextColorProperty, Color.White);
            CalendarCtrl.SetValue(CalendarView.DatesFontSizeProperty, 10d);
            CalendarCtrl.SetValue(CalendarView.BorderWidthProperty, 0);
            CalendarCtrl.SetValue(CalendarView.BorderColorProperty, Color.FromHex("#212029"));
            CalendarCtrl.SetValue(CalendarView.WeekdaysTextColorProperty, Color.White);
            CalendarCtrl.SetValue(CalendarView.WeekdaysBackgroundColorProperty, Color.FromHex("#212029"));
            CalendarCtrl.SetValue(CalendarView.WeekdaysFontSizeProperty, 12d);
            CalendarCtrl.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            CalendarCtrl.SetValue(CalendarView.DatesBackgroundColorOutsideMonthProperty, Color.FromHex("#212029"));
            CalendarCtrl.SetValue(CalendarView.TitleLabelTextColorProperty, Color.White);
            CalendarCtrl.SetValue(CalendarView.TitleLabelFontSizeProperty, 14d);
            CalendarCtrl.SetValue(CalendarView.SelectedFontSizeProperty, 14d);
            CalendarCtrl.SetValue(CalendarView.SelectedBorderWidthProperty, 2);
            CalendarCtrl.SetValue(CalendarView.SelectedBorderColorProperty, Color.FromHex("#10528F"));
            CalendarCtrl.SetValue(CalendarView.SelectedTextColorProperty, Color.FromHex("#CEBE63"));
            CalendarCtrl.SetValue(CalendarView.TitleLeftArrowTextColorProperty, Color.FromHex("#10528F"));
            CalendarCtrl.SetValue(CalendarView.TitleRightArrowTextColorProperty, Color.FromHex("#10528F"));
            CalendarCtrl.SetValue(CalendarView.DisableDatesLimitToMaxMinRangeProperty, true);
            CalendarCtrl.SetValue(CalendarView.DisabledBackgroundColorProperty, Color.Transparent);
            CalendarCtrl.SetValue(CalendarView.DisabledBorderWidthProperty, 0);
            CalendarCtrl.SetValue(CalendarView.DisabledBorderColorProperty, Color.Transparent);
            CalendarCtrl.SetValue(CalendarView.DisabledFontSizeProperty, 10d);
            CalendarCtrl.SetValue(CalendarView.DisabledTextColorProperty, Color.FromHex("#636563"));
            CalendarCtrl.SetValue(CalendarView.DatesTextColorOutsideMonthProperty, Color.FromHex("#636563"));
            CalendarCtrl.DateClicked += StartDate_DateClicked;
            contentGrid.Children.Add(CalendarCtrl);

            ActPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            Grid.SetRow(ActPageLoder, 5);
            Grid.SetColumn(ActPageLoder, 0);
            Grid.SetColumnSpan(ActPageLoder, 6);
            ActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsShowLoader");
            ActPageLoder.SetBinding(IsVisibleProperty, "IsShowLoader");
            contentGrid.Children.Add(ActPageLoder);

            panelGrid.Children.Add(contentGrid);
            mainGrid.Children.Add(panelGrid);
            ((System.Collections.Generic.ICollection<View>)relativeLayout.Children).Add(mainGrid);
            Content = relativeLayout;
        }
    }
}
