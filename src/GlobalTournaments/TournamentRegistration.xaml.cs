/*
 * Builds the tournament registration popup entirely in code. A 3×3 outer grid centres a content
 * grid, which holds four payment rows: cash, tourney chips, VIP points and tickets. Each row has
 * two stacked radio images and a caption, all wired to the same tap handler, plus value labels
 * bound to the page's binding context or to the main user view model. A hidden ticket picker,
 * deposit, cancel and OK buttons, and a ticket note finish the layout.
 */
using CallaLio.LanguageHelpers;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Lobby;
using CallaLio.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentRegistration : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Shared by the label factories below so that every option caption and value label uses
        /// the same colours.
        /// </summary>
        private static readonly Color OptionTextColor = Color.FromHex("#C1BFBF");
        private static readonly Color ValueTextColor = Color.FromHex("#38F5FF");
        private static readonly Color DarkBoxColor = Color.FromHex("#171717");

        /// <summary>
        /// The outer grid's star sizes give the content grid the middle cell. Columns of 3/94/3
        /// give it 94% of the width, and rows of 20/60/20 give it 60% of the height, centred.
        /// </summary>
        private void InitializeComponent()
        {
            var currencyConverter = new CurrencyConverter();
            Resources = new ResourceDictionary();
            Resources.Add("CurrencyConverter", currencyConverter);

            SetValue(Rg.Plugins.Popup.Pages.PopupPage.CloseWhenBackgroundIsClickedProperty, false);
            SetValue(Rg.Plugins.Popup.Pages.PopupPage.HasKeyboardOffsetProperty, false);
            Animation = new ScaleAnimation
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SpringOut,
                HasBackgroundAnimation = true
            };

            var outerGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            var contentGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            Grid.SetRow(contentGrid, 1);
            Grid.SetColumn(contentGrid, 1);
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(46, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(AnimationCLS.PopupHederHeight) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

            var backgroundImage = new Image { Aspect = Aspect.Fill };
            Place(backgroundImage, 0, 0, 9, 5);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            contentGrid.Children.Add(backgroundImage);

            var headerImage = new Image { Aspect = Aspect.Fill };
            Place(headerImage, 0, 0, 1, 5);
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            contentGrid.Children.Add(headerImage);

            TournamentFeesLbl = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#B9B9B9"),
                Text = Translate("TournamentFeesLbl"),
                FontSize = App.DefaultFontSize18
            };
            Place(TournamentFeesLbl, 0, 1, 1, 3);
            contentGrid.Children.Add(TournamentFeesLbl);

            ImgClosePopup = new Image
            {
                WidthRequest = AnimationCLS.PopupClosebtnWidth,
                HeightRequest = AnimationCLS.PopupClosebtnHeight,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            Place(ImgClosePopup, 0, 3, 1, 2);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            AddTap(ImgClosePopup, OnBtnClosePopup);
            contentGrid.Children.Add(ImgClosePopup);

            lblTbuyIn = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = "Buy In",
                FontSize = App.DefaultFontSize12
            };
            Place(lblTbuyIn, 1, 2);
            contentGrid.Children.Add(lblTbuyIn);

            lblTAvailable = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = "Available",
                FontSize = App.DefaultFontSize12
            };
            Place(lblTAvailable, 1, 3);
            contentGrid.Children.Add(lblTAvailable);

            PopupBG = new Image
            {
                Source = "TourneyRegistrationBG",
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Place(PopupBG, 2, 1, 4, 3);
            contentGrid.Children.Add(PopupBG);

            PayCashBtn1 = CreateRadioImage("RadioBtn1", 1);
            Place(PayCashBtn1, 2, 1);
            AddTap(PayCashBtn1, OnPayCash);
            contentGrid.Children.Add(PayCashBtn1);

            PayCashBtn2 = CreateRadioImage("RadioBtn2", 0);
            Place(PayCashBtn2, 2, 1);
            AddTap(PayCashBtn2, OnPayCash);
            contentGrid.Children.Add(PayCashBtn2);

            LblPayCash = CreateOptionLabel("LblPayCash");
            Place(LblPayCash, 2, 1);
            AddTap(LblPayCash, OnPayCash);
            contentGrid.Children.Add(LblPayCash);

            var buyInLabel = CreateValueLabel(new Binding("BuyIn", converter: currencyConverter, converterParameter: "CurrencySymbol"));
            Place(buyInLabel, 2, 2);
            contentGrid.Children.Add(buyInLabel);

            var playerChipsLabel = CreateValueLabel(new Binding("PlayerChipDisplay", converter: currencyConverter, converterParameter: "CurrencySymbol", source: App.objMainUserViewModel));
            Place(playerChipsLabel, 2, 3);
            contentGrid.Children.Add(playerChipsLabel);

            TourneyChipsBtn1 = CreateRadioImage("RadioBtn1", 1);
            Place(TourneyChipsBtn1, 3, 1);
            AddTap(TourneyChipsBtn1, OnPayTourneyChips);
            contentGrid.Children.Add(TourneyChipsBtn1);

            TourneyChipsBtn2 = CreateRadioImage("RadioBtn2", 0);
            Place(TourneyChipsBtn2, 3, 1);
            AddTap(TourneyChipsBtn2, OnPayTourneyChips);
            contentGrid.Children.Add(TourneyChipsBtn2);

            LblTournyChips = CreateOptionLabel("LblTournyChips");
            Place(LblTournyChips, 3, 1);
            AddTap(LblTournyChips, OnPayTourneyChips);
            contentGrid.Children.Add(LblTournyChips);

            var tourneyChipsLabel = CreateValueLabel(new Binding("TourneyChips"));
            Place(tourneyChipsLabel, 3, 2);
            contentGrid.Children.Add(tourneyChipsLabel);

            var playerTourneyChipsLabel = CreateValueLabel(new Binding("PlayerTourneyChips", source: App.objMainUserViewModel));
            Place(playerTourneyChipsLabel, 3, 3);
            contentGrid.Children.Add(playerTourneyChipsLabel);

            VIPPointsBtn1 = CreateRadioImage("RadioBtn1", 1);
            Place(VIPPointsBtn1, 4, 1);
            AddTap(VIPPointsBtn1, OnPayVIPPoints);
            contentGrid.Children.Add(VIPPointsBtn1);

            VIPPointsBtn2 = CreateRadioImage("RadioBtn2", 0);
            Place(VIPPointsBtn2, 4, 1);
            AddTap(VIPPointsBtn2, OnPayVIPPoints);
            contentGrid.Children.Add(VIPPointsBtn2);

            LblVIPPoints = CreateOptionLabel("lblVIPPoints");
            Place(LblVIPPoints, 4, 1);
            AddTap(LblVIPPoints, OnPayVIPPoints);
            contentGrid.Children.Add(LblVIPPoints);

            var vipPointsLabel = CreateValueLabel(new Binding("VipPoints"));
            Place(vipPointsLabel, 4, 2);
            contentGrid.Children.Add(vipPointsLabel);

            var vipChipsLabel = CreateValueLabel(new Binding("VIPChips", source: App.objMainUserViewModel));
            Place(vipChipsLabel, 4, 3);
            contentGrid.Children.Add(vipChipsLabel);

            UseTicketsBtn1 = CreateRadioImage("RadioBtn1", 1);
            Place(UseTicketsBtn1, 5, 1);
            AddTap(UseTicketsBtn1, OnUseTickets);
            contentGrid.Children.Add(UseTicketsBtn1);

            UseTicketsBtn2 = CreateRadioImage("RadioBtn2", 0);
            Place(UseTicketsBtn2, 5, 1);
            AddTap(UseTicketsBtn2, OnUseTickets);
            contentGrid.Children.Add(UseTicketsBtn2);

            LblUseTickets = CreateOptionLabel("LblUseTickets");
            Place(LblUseTickets, 5, 1);
            AddTap(LblUseTickets, OnUseTickets);
            contentGrid.Children.Add(LblUseTickets);

            PicketBtn = new BoxView
            {
                IsVisible = false,
                WidthRequest = 200,
                HeightRequest = 28,
                BackgroundColor = DarkBoxColor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 15, 0)
            };
            Place(PicketBtn, 5, 2, 1, 2);
            AddTap(PicketBtn, OnTapSelectTicket);
            contentGrid.Children.Add(PicketBtn);

            LblTicketName = new Label
            {
                FontSize = App.DefaultFontSize12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 2, 0, 0)
            };
            Place(LblTicketName, 5, 2, 1, 2);
            LblTicketName.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            LblTicketName.SetBinding(Label.TextProperty, new Binding("TicketName"));
            AddTap(LblTicketName, OnTapSelectTicket);
            contentGrid.Children.Add(LblTicketName);

            IconSort = new Image
            {
                Source = "icon_sort",
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = AnimationCLS.IconSortWidth,
                HeightRequest = AnimationCLS.IconSortHeight,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(-15, 0, 15, 0)
            };
            Place(IconSort, 5, 3);
            AddTap(IconSort, OnTapSelectTicket);
            contentGrid.Children.Add(IconSort);

            TicketPicker = new Picker
            {
                IsVisible = false,
                TextColor = OptionTextColor,
                Title = "Choose Ticket",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Place(TicketPicker, 3, 2, 3, 2);
            TicketPicker.SelectedIndexChanged += TicketPicker_SelectedIndexChanged;
            contentGrid.Children.Add(TicketPicker);

            BtnDeposit = CreateSubmitImage("BtnBlank_3", "lblDeposit", LayoutOptions.Start);
            Place(BtnDeposit, 6, 1);
            BtnDeposit.Completed += OnBtnDepositClick;
            contentGrid.Children.Add(BtnDeposit);

            BtnCancel = CreateSubmitImage("Btn_Blank6", "LblCancel", LayoutOptions.End);
            Place(BtnCancel, 6, 1, 1, 2);
            BtnCancel.Completed += OnBtnCancel;
            contentGrid.Children.Add(BtnCancel);

            BtnOk = CreateSubmitImage("Btn_Blank6", "lblOK", LayoutOptions.End);
            Place(BtnOk, 6, 3);
            BtnOk.Completed += OnOK;
            contentGrid.Children.Add(BtnOk);

            Bx_Note = new BoxView
            {
                WidthRequest = 127,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = DarkBoxColor
            };
            Place(Bx_Note, 7, 1, 1, 3);
            contentGrid.Children.Add(Bx_Note);

            LblAvailableTicket = new Label
            {
                TextColor = Color.FromHex("#FFCE00"),
                FontSize = App.DefaultFontSize12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(5, 0, 5, 0)
            };
            Place(LblAvailableTicket, 7, 1, 1, 3);
            LblAvailableTicket.SetBinding(Label.TextProperty, new Binding("RegisterTicketNote"));
            contentGrid.Children.Add(LblAvailableTicket);

            outerGrid.Children.Add(contentGrid);

            var mainLayout = new RelativeLayout();
            mainLayout.Children.Add(outerGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            Content = mainLayout;
        }

        /// <summary>
        /// Calls the translation markup extension directly with a null service provider, so the
        /// text is resolved once, when the view is built.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Spans default to 1, so a call without them always resets both spans to a single cell.
        /// </summary>
        private static void Place(View view, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumnSpan(view, columnSpan);
        }

        private static void AddTap(View view, EventHandler handler)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            view.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Each option places a RadioBtn1 image (opacity 1) and a RadioBtn2 image (opacity 0) in
        /// the same cell. Opacity alone decides which one shows.
        /// </summary>
        private static Image CreateRadioImage(string source, double opacity)
        {
            return new Image
            {
                IsEnabled = false,
                Source = source,
                Opacity = opacity,
                Margin = new Thickness(5, 0, -5, 0),
                WidthRequest = AnimationCLS.Radiobtn1Width,
                HeightRequest = AnimationCLS.Radiobtn1Height,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
        }

        /// <summary>
        /// The 35-unit left margin leaves room for the radio image that shares this cell.
        /// </summary>
        private static Label CreateOptionLabel(string textKey)
        {
            return new Label
            {
                IsEnabled = false,
                Text = Translate(textKey),
                TextColor = OptionTextColor,
                FontSize = App.DefaultFontSize14,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(35, 0, 0, 0)
            };
        }

        private static Label CreateValueLabel(Binding textBinding)
        {
            var label = new Label
            {
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = App.DefaultFontSize12,
                TextColor = ValueTextColor,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            label.SetBinding(Label.TextProperty, textBinding);
            return label;
        }

        private static SubmitImage CreateSubmitImage(string source, string textKey, LayoutOptions horizontalOptions)
        {
            var button = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = horizontalOptions
            };
            button.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile(source));
            button.SetValue(SubmitImage.LabelFontSizeProperty, "15");
            button.LabelText = Translate(textKey);
            button.WidthRequest = AnimationCLS.BtnWidth200;
            button.HeightRequest = AnimationCLS.BtnHeight80;
            button.SetValue(SubmitImage.RegularScaleProperty, 1d);
            button.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            return button;
        }
    }
}
