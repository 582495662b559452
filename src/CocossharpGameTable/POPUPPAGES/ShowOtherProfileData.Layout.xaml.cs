/*
 * Builds in code the popup that shows another player's profile: a card placed in the centre cell
 * of a 5/90/5 by 10/80/10 star grid, inside a scroll view. The card holds a header with a close
 * button, the avatar and name, a note entry with six tappable colour swatches, three career
 * statistics, a mute checkbox, a report button and a four-column emoji list. Values come from
 * bindings on the page's BindingContext, and taps are routed to the page's handlers.
 * InitializeComponent assigns the Tick and control fields, so it must run before they are read.
 */
using CallaLio.LanguageHelpers;
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using CallaLio.Views.GameTables.SubViews;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CallaLio.UtilityClasses.AnimationCLS;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOtherProfileData : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// Tick1 to Tick6 hold the tick images returned by AddNoteColor, one per swatch column 1 to
        /// 6; they start fully transparent.
        /// </summary>
        Image ImgClosePopup, BG_PlayerAvatar, ImgPlayerAvatar, Tick1, Tick2, Tick3, Tick4, Tick5, Tick6;
        NativeEntry ColorNote;
        CSTCheckBox chkMutePlayer;
        FlowListView EmojiItemList;

        /// <summary>
        /// Inside popupGrid, row 0 is a fixed 50-unit header and columns 0 and 4 are thin 2-star
        /// margins, so the content uses columns 1 to 3.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("SetProfileImage", new ProfileImageFromURL());

            HasKeyboardOffset = false;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);

            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var outerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Width));
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

            var popupGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(9, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });

            // Background and header
            var backgroundImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 10);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 5);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: Icon_PopupBackground));
            popupGrid.Children.Add(backgroundImage);

            var headerImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(headerImage, 0);
            Grid.SetColumn(headerImage, 0);
            Grid.SetColumnSpan(headerImage, 5);
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: Icon_PopupHeader));
            popupGrid.Children.Add(headerImage);

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromRgb(185, 185, 185),
                Text = "Profile",
                FontSize = 20
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            Grid.SetColumnSpan(titleLabel, 3);
            popupGrid.Children.Add(titleLabel);

            ImgClosePopup = new Image
            {
                WidthRequest = 32,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 3);
            Grid.SetColumnSpan(ImgClosePopup, 2);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(ImgClosePopup);

            // Avatar, name and id
            BG_PlayerAvatar = new Image
            {
                Source = "AvatarBlack",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(BG_PlayerAvatar, 1);
            Grid.SetRowSpan(BG_PlayerAvatar, 2);
            Grid.SetColumn(BG_PlayerAvatar, 1);
            Grid.SetColumnSpan(BG_PlayerAvatar, 3);
            popupGrid.Children.Add(BG_PlayerAvatar);

            ImgPlayerAvatar = new Image
            {
                Margin = new Thickness(0, 0, 0, -1),
                HeightRequest = 60,
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            ImgPlayerAvatar.SetBinding(Image.SourceProperty,
                new Binding("PlayerImageURL", converter: (IValueConverter)Resources["SetProfileImage"]));
            Grid.SetRow(ImgPlayerAvatar, 1);
            Grid.SetRowSpan(ImgPlayerAvatar, 2);
            Grid.SetColumn(ImgPlayerAvatar, 1);
            Grid.SetColumnSpan(ImgPlayerAvatar, 3);
            popupGrid.Children.Add(ImgPlayerAvatar);

            var userNameLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 16,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(userNameLabel, 3);
            Grid.SetColumn(userNameLabel, 1);
            Grid.SetColumnSpan(userNameLabel, 3);
            userNameLabel.SetBinding(Label.TextProperty, new Binding("lblUserName"));
            popupGrid.Children.Add(userNameLabel);

            var userIdLabel = new Label
            {
                Opacity = 0,
                TextColor = Color.White,
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(-15, 15, 0, -10)
            };
            Grid.SetRow(userIdLabel, 2);
            Grid.SetColumn(userIdLabel, 2);
            Grid.SetColumnSpan(userIdLabel, 3);
            userIdLabel.SetBinding(Label.TextProperty, new Binding("lblUserId", stringFormat: "User ID : {0}"));
            popupGrid.Children.Add(userIdLabel);

            // Note entry
            ColorNote = new NativeEntry();
            Grid.SetRow(ColorNote, 4);
            Grid.SetColumn(ColorNote, 1);
            Grid.SetColumnSpan(ColorNote, 3);
            ColorNote.SetBinding(Entry.TextProperty, new Binding("TagText"));
            ColorNote.Placeholder = (string)new TranslateExtension { Text = "lblTagText" }.ProvideValue(null);
            ColorNote.HorizontalOptions = LayoutOptions.FillAndExpand;
            ColorNote.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            ColorNote.FontSize = 14;
            ColorNote.TextColor = Color.FromRgb(173, 175, 174);
            ColorNote.IsPlayerEntry = true;
            ColorNote.VerticalOptions = LayoutOptions.FillAndExpand;
            ColorNote.TextChanged += ClubNotice_TextChanged;
            popupGrid.Children.Add(ColorNote);

            // Note colours
            var noteColorGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(noteColorGrid, 5);
            Grid.SetColumn(noteColorGrid, 1);
            Grid.SetColumnSpan(noteColorGrid, 3);
            noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            for (int column = 0; column < 6; column++)
            {
                noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.33, GridUnitType.Star) });
            }
            noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            noteColorGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            Tick1 = AddNoteColor(noteColorGrid, 1, "FNoteColor", FirstTap);
            Tick2 = AddNoteColor(noteColorGrid, 2, "SNoteColor", SecondTap);
            Tick3 = AddNoteColor(noteColorGrid, 3, "TNoteColor", ThirdTap);
            Tick4 = AddNoteColor(noteColorGrid, 4, "FourNoteColor", FourthTap);
            Tick5 = AddNoteColor(noteColorGrid, 5, "FifthNoteColor", FifthTap);
            Tick6 = AddNoteColor(noteColorGrid, 6, "SixNoteColor", SixthTap);
            popupGrid.Children.Add(noteColorGrid);

            // Career statistics
            var topLine = new Image
            {
                Source = "line",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(topLine, 0);
            Grid.SetColumnSpan(topLine, 5);
            Grid.SetRow(topLine, 6);
            popupGrid.Children.Add(topLine);

            AddStatistic(popupGrid, 1, new Binding("Career_VIPI", stringFormat: "{0} %"), "VPIP", true);
            AddStatistic(popupGrid, 2, new Binding("Career_TotalHands"), "Hands", true);
            AddStatistic(popupGrid, 3, new Binding("Career_TotalGames"), "Games", false);

            var bottomLine = new Image
            {
                Source = "line",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(bottomLine, 0);
            Grid.SetColumnSpan(bottomLine, 5);
            Grid.SetRow(bottomLine, 6);
            popupGrid.Children.Add(bottomLine);

            // Mute and report
            chkMutePlayer = new CSTCheckBox();
            Grid.SetRow(chkMutePlayer, 7);
            Grid.SetColumn(chkMutePlayer, 1);
            Grid.SetColumnSpan(chkMutePlayer, 2);
            chkMutePlayer.SetValue(CSTCheckBox.CheckIDProperty, "MutePlayer");
            chkMutePlayer.OnCheckedChanged += CSTCheckBox_OnCheckedChanged;
            chkMutePlayer.CheckText = (string)new TranslateExtension { Text = "lblMutePlayer" }.ProvideValue(null);
            chkMutePlayer.VerticalOptions = LayoutOptions.Start;
            chkMutePlayer.HorizontalOptions = LayoutOptions.Start;
            popupGrid.Children.Add(chkMutePlayer);

            var reportImage = new Image
            {
                Source = "btnreportplayer",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(reportImage, 3);
            Grid.SetRow(reportImage, 7);
            var reportTap = new TapGestureRecognizer();
            reportTap.Tapped += OnReportAbuse;
            reportImage.GestureRecognizers.Add(reportTap);
            popupGrid.Children.Add(reportImage);

            // Emoji list
            EmojiItemList = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 10, 0, 10),
                SeparatorVisibility = SeparatorVisibility.Default,
                HorizontalOptions = LayoutOptions.Center,
                HasUnevenRows = true,
                FlowColumnCount = 4
            };
            Grid.SetRow(EmojiItemList, 8);
            Grid.SetRowSpan(EmojiItemList, 2);
            Grid.SetColumn(EmojiItemList, 1);
            Grid.SetColumnSpan(EmojiItemList, 3);
            EmojiItemList.FlowItemTapped += Handle_EmojiItemTapped;
            EmojiItemList.FlowColumnTemplate = CreateEmojiItemTemplate();
            popupGrid.Children.Add(EmojiItemList);

            outerGrid.Children.Add(popupGrid);

            var mainLayout = new RelativeLayout();
            ((System.Collections.Generic.ICollection<View>)mainLayout.Children).Add(outerGrid);

            Content = new ScrollView { Content = mainLayout };
        }

        /// <summary>
        /// Returns the tick so the caller can show it later; column must fall within 1 to 6, the
        /// swatch columns between the two 1-star margins.
        /// </summary>
        private static Image AddNoteColor(Grid grid, int column, string colorPath, EventHandler onTapped)
        {
            var colorBox = new RoundedBox
            {
                HeightRequest = 35,
                WidthRequest = 35,
                CornerRadius = 2,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(colorBox, 0);
            Grid.SetColumn(colorBox, column);
            colorBox.SetBinding(VisualElement.BackgroundColorProperty, new Binding(colorPath));
            var boxTap = new TapGestureRecognizer();
            // The tick is added after the box, so it lies on top of it; giving both the same
            // handler keeps taps over the tick's 20x20 area working.
            boxTap.Tapped += onTapped;
            colorBox.GestureRecognizers.Add(boxTap);
            grid.Children.Add(colorBox);

            var tick = new Image
            {
                WidthRequest = 20,
                HeightRequest = 20,
                Source = "IconTick3",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Opacity = 0
            };
            Grid.SetRow(tick, 0);
            Grid.SetColumn(tick, column);
            var tickTap = new TapGestureRecognizer();
            tickTap.Tapped += onTapped;
            tick.GestureRecognizers.Add(tickTap);
            grid.Children.Add(tick);

            return tick;
        }

        /// <summary>
        /// Places one statistic in row 6, the band that the two line images border.
        /// </summary>
        private static void AddStatistic(Grid grid, int column, Binding valueBinding, string title, bool withDivider)
        {
            var valueLabel = new Label
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 10)
            };
            Grid.SetRow(valueLabel, 6);
            Grid.SetColumn(valueLabel, column);
            valueLabel.SetBinding(Label.TextProperty, valueBinding);
            grid.Children.Add(valueLabel);

            var titleLabel = new Label
            {
                Text = title,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 5)
            };
            Grid.SetRow(titleLabel, 6);
            Grid.SetColumn(titleLabel, column);
            grid.Children.Add(titleLabel);

            // Only the first two statistics pass true, so dividers fall between columns 1 and 2
            // and between 2 and 3, none after Games.
            if (withDivider)
            {
                var divider = new Image
                {
                    Source = "ImageDivider",
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(divider, column);
                Grid.SetRow(divider, 6);
                grid.Children.Add(divider);
            }
        }
    }
}
