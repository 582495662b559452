/*
 * Builds, entirely in code, the cell for one tournament row in the lobby list: a RippleViewCell
 * whose view is a four-column, three-row grid. Labels and most images bind by property name to the
 * item the list sets as the cell's binding context, such as TourName, WinningAmt, BuyInPts,
 * Players, StartAndTime and Status. Decorative images instead take a fixed source from
 * AnimationCLS. Converters come from FindStaticResource, which checks the page's resources before
 * the application's. The helpers build the repeated start-time labels and the flag-controlled
 * badge images, and the buy-in label is registered by name in a scope attached to the cell.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.NativeControls;
using Xamarin.Essentials;
using Rg.Plugins;
using CallaLio.UtilityClasses;

namespace CallaLio.Views.Lobby
{
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
        // Builds one tournament row of the lobby list.
        private object CreateTourneyRowCell()
        {
            // The cell is created first, but its name scope and view are attached only at the end,
            // once the buy-in label and the grid exist.
            var cell = new RippleViewCell();

            // With zero spacing the background image runs unbroken across the cells, and the
            // margin alone separates one row from the next.
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Margin = new Thickness(4, 8, 4, 8)
            };
            // The star weights add up to 100 (33.5 + 23 + 21 + 22.5), so each column gets that
            // share of the width in percent; in a 1000-unit-wide row the first column is 335
            // units.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(21, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(22.5, GridUnitType.Star) });
            // Row heights are absolute, so the grid is always 225 units tall (85 + 70 + 70) plus
            // 16 units of vertical margin, whatever its content.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(85) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });

            var background = new Image
            {
                Aspect = Aspect.Fill,
                HeightRequest = 180,
                WidthRequest = 1060,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Spanning every row and column puts the background behind the whole row. It is added
            // before the other children so that everything added later draws on top of it.
            Grid.SetColumn(background, 0);
            Grid.SetRow(background, 0);
            Grid.SetRowSpan(background, 3);
            Grid.SetColumnSpan(background, 4);
            // The path "." with an explicit source binds to the source object itself, so every row
            // shows the same background whatever item the cell holds.
            background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Tourneyrowbg));
            grid.Children.Add(background);

            var lblTourName = new Label
            {
                FontSize = App.DefaultFontSize14,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(25, 0, 0, 0)
            };
            Grid.SetRow(lblTourName, 0);
            Grid.SetColumn(lblTourName, 0);
            lblTourName.SetBinding(Label.TextProperty, "TourName");
            // If the TourneyNameColor key is found in neither resource dictionary,
            // FindStaticResource returns null and ColorCode reaches TextColor unconverted.
            lblTourName.SetBinding(Label.TextColorProperty,
                new Binding("ColorCode", converter: (IValueConverter)FindStaticResource("TourneyNameColor")));
            grid.Children.Add(lblTourName);

            // The three stacks in column zero share a left margin of 25, so the name, game type
            // and badges line up.
            var gameTypeStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(25, 0, 0, 0),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(gameTypeStack, 1);
            Grid.SetColumn(gameTypeStack, 0);
            // The fixed SNG image is visible only while the item's IsSTT is true. The image after
            // it takes its source from the item's ShowGameType.
            gameTypeStack.Children.Add(CreateStaticSourceImage(AnimationCLS.Image_SNG, "IsSTT", 130, 43));
            var gameTypeImage = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 130,
                HeightRequest = 43
            };
            gameTypeImage.SetBinding(Image.SourceProperty, "ShowGameType");
            gameTypeStack.Children.Add(gameTypeImage);
            grid.Children.Add(gameTypeStack);

            // Each badge's visibility binds straight to a property of the item with no converter,
            // so those properties must be bool. A StackLayout gives no space to invisible
            // children, so the shown badges pack to the left; with only IsTourbo and IsBounty
            // true, those two icons sit side by side.
            var badgeStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(25, 0, 0, 0)
            };
            Grid.SetRow(badgeStack, 2);
            Grid.SetColumn(badgeStack, 0);
            badgeStack.Children.Add(CreateStaticSourceImage(AnimationCLS.Image_LateReg, "IsLateReg", 36, 36));
            badgeStack.Children.Add(CreateStaticSourceImage(AnimationCLS.Image_Private, "IsPassword", 36, 36));
            badgeStack.Children.Add(CreateStaticSourceImage(AnimationCLS.Image_Turbo, "IsTourbo", 36, 36));
            badgeStack.Children.Add(CreateStaticSourceImage(AnimationCLS.Image_Fast, "IsFast", 36, 36));
            badgeStack.Children.Add(CreateStaticSourceImage(AnimationCLS.Image_Reentry, "IsReEntry", 36, 36));
            badgeStack.Children.Add(CreateStaticSourceImage(AnimationCLS.Image_Bounty, "IsBounty", 36, 36));
            badgeStack.Children.Add(CreateStaticSourceImage(AnimationCLS.Image_DoubleUp, "IsDoubleUp", 36, 36));
            grid.Children.Add(badgeStack);

            var prizeStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(prizeStack, 1);
            Grid.SetRow(prizeStack, 0);
            var cupImage = new Image
            {
                HeightRequest = 50,
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            cupImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Cup));
            prizeStack.Children.Add(cupImage);
            var lblWinningAmt = new Label
            {
                FontSize = App.DefaultFontSize11,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            // WinningAmt is passed through the CurrencyConverter resource with "JC" as the
            // converter parameter.
            lblWinningAmt.SetBinding(Label.TextProperty,
                new Binding("WinningAmt", converter: (IValueConverter)FindStaticResource("CurrencyConverter"), converterParameter: "JC"));
            prizeStack.Children.Add(lblWinningAmt);
            grid.Children.Add(prizeStack);

            var buyInStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(buyInStack, 1);
            Grid.SetRow(buyInStack, 1);
            buyInStack.Children.Add(new Image
            {
                Source = "chip.png",
                HeightRequest = 50,
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            });
            // StyleId repeats the name under which this label is registered in the cell's name
            // scope below.
            var lblBuyInPts = new Label
            {
                StyleId = "lblBuyInPts",
                FontSize = App.DefaultFontSize11,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblBuyInPts.SetBinding(Label.TextProperty, "BuyInPts");
            buyInStack.Children.Add(lblBuyInPts);
            grid.Children.Add(buyInStack);

            var playersStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 6, 0)
            };
            Grid.SetColumn(playersStack, 1);
            Grid.SetRow(playersStack, 2);
            var userImage = new Image { WidthRequest = 45, HeightRequest = 47 };
            userImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User));
            playersStack.Children.Add(userImage);
            var lblPlayers = new Label
            {
                FontSize = App.DefaultFontSize11,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblPlayers.SetBinding(Label.TextProperty, "Players");
            playersStack.Children.Add(lblPlayers);
            grid.Children.Add(playersStack);

            // The converter is looked up once and shared by both start labels.
            var timeConverter = (IValueConverter)FindStaticResource("UTCTimeConverter");

            // Both labels bind to the same StartAndTime value, and the part argument, passed as
            // the converter parameter, selects which piece each one shows.
            var lblStartDate = CreateStartTimeLabel(timeConverter, "Date");
            Grid.SetColumn(lblStartDate, 2);
            Grid.SetRow(lblStartDate, 0);
            grid.Children.Add(lblStartDate);

            var lblStartTime = CreateStartTimeLabel(timeConverter, "Time");
            Grid.SetColumn(lblStartTime, 2);
            Grid.SetRow(lblStartTime, 1);
            grid.Children.Add(lblStartTime);

            var lblStatus = new Label
            {
                FontSize = App.DefaultFontSize11,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap
            };
            Grid.SetColumn(lblStatus, 2);
            Grid.SetRow(lblStatus, 2);
            lblStatus.SetBinding(Label.TextProperty, "Status");
            grid.Children.Add(lblStatus);

            // Spanning all three rows of the last column centres the status image vertically
            // across the whole row.
            var statusImage = new Image
            {
                HeightRequest = 80,
                WidthRequest = 210,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 10, 10)
            };
            Grid.SetColumn(statusImage, 3);
            Grid.SetRow(statusImage, 0);
            Grid.SetRowSpan(statusImage, 3);
            // Status feeds both the text label in column two and, through the InverseBoolConverter
            // resource, this image's source.
            statusImage.SetBinding(Image.SourceProperty,
                new Binding("Status", converter: (IValueConverter)FindStaticResource("InverseBoolConverter")));
            grid.Children.Add(statusImage);

            // Because the scope is attached to this cell, a name lookup that resolves through it
            // finds this row's own buy-in label and not another row's.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(cell, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("lblBuyInPts", lblBuyInPts);

            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// Builds one of the two column-two start labels; both are shown or hidden together from
        /// IsSTT through the StartTimeVisibility converter.
        /// </summary>
        private Label CreateStartTimeLabel(IValueConverter timeConverter, string part)
        {
            var label = new Label
            {
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = App.DefaultFontSize11,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty,
                new Binding("StartAndTime", converter: timeConverter, converterParameter: part));
            label.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsSTT", converter: (IValueConverter)FindStaticResource("StartTimeVisibility")));
            return label;
        }

        /// <summary>
        /// Gives the image a fixed source and makes its visibility follow the item property named
        /// by visibilityPath; it is static because it uses no page state.
        /// </summary>
        private static Image CreateStaticSourceImage(ImageSource source, string visibilityPath, double width, double height)
        {
            var image = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = width,
                HeightRequest = height
            };
            image.SetBinding(Image.SourceProperty, new Binding(".", source: source));
            // The string overload binds to the path on the cell's binding context, unlike the
            // source binding above, which ignores that context.
            image.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return image;
        }

        /// <summary>
        /// Searches the page's dictionary first, so a page resource overrides an application
        /// resource with the same key. The method returns null when neither dictionary has the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            // The null-conditional check makes the lookup return null rather than throw when no
            // Application instance exists.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Callers cast this to IValueConverter; a null result casts without error and leaves
            // the binding with no converter.
            return null;
        }
    }
}
