/*
 * Builds the rummy table view in code: a joker, closed and open decks and a finish slot above a
 * grouped, horizontal list of the player's cards. Images, visibility and tap or drop commands bind
 * by property name to the binding context.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Rummy.RummyTable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CSTRummyCardControl : ContentView
    {
        private Grid MainGrid;
        private StackLayout stkCardset;
        private Grid GrdCardSet;
        private Image JokerCardBG;
        private Frame FrameJokerCard;
        private Image JokerCard;
        private Image CloseJokerimage;
        private Frame FramecloseDeck;
        private Image closeDeck;
        private Frame FrameOpenDeck1;
        private Image openDeck1;
        private Frame FrameOpenDeck;
        private DropGestureRecognizer DropOpenDlick;
        private Image openDeck;
        private Image OpenJokerimage;
        private Frame FramecloseDeck1;
        private Image closeDeck1;
        private Frame FramecloseTap;
        private Frame FrameFinishCard;
        private Image Finishcard;
        /// <summary>
        /// Holds the hand; its footer is the drop target for starting a new group.
        /// </summary>
        private CollectionView ListItems;
        private Frame Dummy;
        private Label Note;

        public CSTRummyCardControl()
        {
            // This must run first, because the fields stay null until it assigns them.
            InitializeComponent();
            InitializeHand();
        }

        private void InitializeComponent()
        {
            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            MainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0, 0, 0, 3),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            RelativeLayout.SetHeightConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Width));
            MainGrid.SetBinding(IsVisibleProperty, "IsVisibleMainGrid");
            MainGrid.SetBinding(IsEnabledProperty, "IsEnableMainGrid");
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(125) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(26) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });

            // Table area with the joker, decks and finish slot
            stkCardset = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stkCardset, 0);
            stkCardset.SetValue(RBiDi.HeightProperty, 350d);
            stkCardset.SetValue(RBiDi.WidthProperty, 850d);
            stkCardset.SetBinding(IsVisibleProperty, "StkCardSETIsVisible");
            stkCardset.SetValue(BiDi.TranslationYProperty, -5d);

            GrdCardSet = new Grid();
            GrdCardSet.RowDefinitions.Add(new RowDefinition { Height = new GridLength(33, GridUnitType.Star) });
            GrdCardSet.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            GrdCardSet.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            GrdCardSet.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });

            JokerCardBG = new Image
            {
                IsVisible = true,
                Source = "table_RummyJokerCard_bg.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(JokerCardBG, 0);
            Grid.SetColumn(JokerCardBG, 0);
            Grid.SetColumnSpan(JokerCardBG, 3);
            JokerCardBG.SetValue(BiDi.WidthProperty, 346d);
            JokerCardBG.SetValue(BiDi.HeightProperty, 824d);
            GrdCardSet.Children.Add(JokerCardBG);

            FrameJokerCard = new Frame
            {
                BackgroundColor = Color.Transparent,
                Rotation = -90,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(FrameJokerCard, 0);
            Grid.SetColumn(FrameJokerCard, 0);
            FrameJokerCard.SetValue(RBiDi.TranslationXProperty, 40d);
            FrameJokerCard.SetValue(RBiDi.MarginProperty, new Thickness(6, 0, 0, -2));
            FrameJokerCard.SetValue(RBiDi.HeightProperty, 184d);
            FrameJokerCard.SetValue(RBiDi.WidthProperty, 132d);
            JokerCard = new Image
            {
                BackgroundColor = Color.Transparent,
                Source = "backcard_rummy2.png",
                IsVisible = true,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            FrameJokerCard.Content = JokerCard;
            GrdCardSet.Children.Add(FrameJokerCard);

            CloseJokerimage = new Image
            {
                WidthRequest = 19,
                Rotation = -90,
                TranslationX = 1,
                TranslationY = -2,
                HeightRequest = 19,
                Source = "joker_icon",
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(CloseJokerimage, 0);
            Grid.SetColumn(CloseJokerimage, 0);
            CloseJokerimage.SetBinding(IsVisibleProperty, "IsVisibleCloseDeckJoker");
            GrdCardSet.Children.Add(CloseJokerimage);

            FramecloseDeck = new Frame
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 67.5,
                WidthRequest = 46.5
            };
            Grid.SetRow(FramecloseDeck, 0);
            Grid.SetColumn(FramecloseDeck, 0);
            closeDeck = new Image
            {
                BackgroundColor = Color.Transparent,
                Source = "backcard_rummy2.png",
                IsVisible = true,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            FramecloseDeck.Content = closeDeck;
            GrdCardSet.Children.Add(FramecloseDeck);

            FrameOpenDeck1 = new Frame
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                Margin = new Thickness(15, 0, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 67.5,
                WidthRequest = 47
            };
            Grid.SetRow(FrameOpenDeck1, 0);
            Grid.SetColumn(FrameOpenDeck1, 1);
            openDeck1 = new Image
            {
                BackgroundColor = Color.Transparent,
                IsVisible = true,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            openDeck1.SetBinding(Image.SourceProperty, "OpenDeckSource1");
            FrameOpenDeck1.Content = openDeck1;
            GrdCardSet.Children.Add(FrameOpenDeck1);

            FrameOpenDeck = new Frame
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                Margin = new Thickness(15, 0, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 67.5,
                WidthRequest = 47
            };
            Grid.SetRow(FrameOpenDeck, 0);
            Grid.SetColumn(FrameOpenDeck, 1);
            DropOpenDlick = new DropGestureRecognizer { AllowDrop = true };
            DropOpenDlick.SetBinding(DropGestureRecognizer.DropCommandProperty, "IOpenDickAddCommand");
            FrameOpenDeck.GestureRecognizers.Add(DropOpenDlick);
            openDeck = new Image
            {
                BackgroundColor = Color.Transparent,
                IsVisible = true,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            openDeck.SetBinding(Image.SourceProperty, "OpenDeckSource");
            FrameOpenDeck.Content = openDeck;
            GrdCardSet.Children.Add(FrameOpenDeck);

            OpenJokerimage = new Image
            {
                WidthRequest = 19,
                HeightRequest = 19,
                Source = "joker_icon",
                Margin = new Thickness(0, 0, 0, 0),
                TranslationY = 14,
                TranslationX = -4,
                BackgroundColor = Color.Transparent,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            OpenJokerimage.SetBinding(IsVisibleProperty, "IsVisibleOpenDeckJoker");
            Grid.SetRow(OpenJokerimage, 0);
            Grid.SetColumn(OpenJokerimage, 1);
            GrdCardSet.Children.Add(OpenJokerimage);

            FramecloseDeck1 = new Frame
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 67.5,
                WidthRequest = 46.5
            };
            Grid.SetRow(FramecloseDeck1, 0);
            Grid.SetColumn(FramecloseDeck1, 0);
            closeDeck1 = new Image
            {
                BackgroundColor = Color.Transparent,
                Source = "backcard_rummy2.png",
                IsVisible = true,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(closeDeck1, 0);
            Grid.SetColumn(closeDeck1, 0);
            FramecloseDeck1.Content = closeDeck1;
            GrdCardSet.Children.Add(FramecloseDeck1);

            FramecloseTap = new Frame
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 75,
                WidthRequest = 50
            };
            Grid.SetRow(FramecloseTap, 0);
            Grid.SetColumn(FramecloseTap, 0);
            var closeDeckTap = new TapGestureRecognizer();
            closeDeckTap.SetBinding(TapGestureRecognizer.CommandProperty, "ICloseDeckTapCommand");
            FramecloseTap.GestureRecognizers.Add(closeDeckTap);
            GrdCardSet.Children.Add(FramecloseTap);

            FrameFinishCard = new Frame
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0),
                Margin = new Thickness(11, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 67.5,
                WidthRequest = 46.5
            };
            Grid.SetRow(FrameFinishCard, 0);
            Grid.SetColumn(FrameFinishCard, 2);
            var finishCardDrop = new DropGestureRecognizer { AllowDrop = true };
            finishCardDrop.SetBinding(DropGestureRecognizer.DropCommandProperty, "IFinishCardDropCommand");
            FrameFinishCard.GestureRecognizers.Add(finishCardDrop);
            Finishcard = new Image
            {
                BackgroundColor = Color.Transparent,
                Source = "",
                IsVisible = true,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            FrameFinishCard.Content = Finishcard;
            GrdCardSet.Children.Add(FrameFinishCard);

            stkCardset.Children.Add(GrdCardSet);
            MainGrid.Children.Add(stkCardset);

            // Player's hand as card groups
            ListItems = new CollectionView
            {
                IsGrouped = true,
                SelectionMode = SelectionMode.Single,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never
            };
            Grid.SetRow(ListItems, 2);
            ListItems.SetBinding(ItemsView.ItemsSourceProperty, new Binding("CardsGroup", BindingMode.TwoWay));
            ListItems.SetValue(RBiDi.HeightProperty, 310d);
            ListItems.SetValue(RBiDi.MarginProperty, new Thickness(10, -35, 0, 0));
            ListItems.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("SelectedCard", BindingMode.TwoWay));
            ListItems.SetValue(BiDi.TranslationYProperty, -20d);

            var footerGrid = new Grid();
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var spacerLabel = new Label
            {
                Text = " ",
                TextColor = Color.Transparent
            };
            Grid.SetColumn(spacerLabel, 0);
            footerGrid.Children.Add(spacerLabel);

            Dummy = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.8,
                BackgroundColor = Color.FromRgb(207, 226, 243)
            };
            Grid.SetColumn(Dummy, 1);
            Dummy.SetValue(RBiDi.MarginProperty, new Thickness(0, 0, 0, 12));
            Dummy.SetValue(RBiDi.WidthProperty, 46d);
            Dummy.SetValue(RBiDi.HeightProperty, 300d);
            Dummy.SetBinding(IsVisibleProperty, "IsAddNewGroup");
            var groupAddDrop = new DropGestureRecognizer { AllowDrop = true };
            groupAddDrop.SetBinding(DropGestureRecognizer.DropCommandProperty, new Binding("IGroupAddCommand", BindingMode.TwoWay));
            Dummy.GestureRecognizers.Add(groupAddDrop);
            footerGrid.Children.Add(Dummy);

            Note = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 11,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(Note, 1);
            Note.SetBinding(IsVisibleProperty, "IsAddNewGroup");
            var noteText = new FormattedString();
            noteText.Spans.Add(new Span { Text = "Add\n", TextColor = Color.Black });
            noteText.Spans.Add(new Span { Text = "new\n", TextColor = Color.Black });
            noteText.Spans.Add(new Span { Text = "Group\n", TextColor = Color.Black });
            noteText.Spans.Add(new Span { Text = "+", TextColor = Color.Black });
            Note.FormattedText = noteText;
            footerGrid.Children.Add(Note);

            ListItems.Footer = footerGrid;
            ListItems.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal);
            ListItems.GroupHeaderTemplate = new DataTemplate(CreateGroupHeaderView);
            ListItems.ItemTemplate = new DataTemplate(CreateCardView);
            MainGrid.Children.Add(ListItems);

            Content = MainGrid;
        }
    }
}
