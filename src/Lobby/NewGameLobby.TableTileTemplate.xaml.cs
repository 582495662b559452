/*
 * Builds, in code, the lobby tile for one game table as a two-row, two-column Grid. The tile shows
 * a background image, the table name, the blinds, a player icon with a player count, and a
 * game-type icon. Every element reads its data through bindings against the tile's BindingContext,
 * and most sizes go through one shared size converter. Converters are looked up by key, first in
 * the page's resources and then in the application's. Margins are chosen per platform, and for the
 * name label also per device idiom.
 */
using System;
using CallaLio.UtilityClasses;
using Xamarin.Forms;

namespace CallaLio.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Looks in the page's own Resources first, so a page-level converter overrides an
        /// application-level one with the same key. If the key is absent there, the Application
        /// indexer is used, which throws when the key is missing. Either cast throws if the stored
        /// value is not an IValueConverter.
        /// </summary>
        private IValueConverter GetConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (IValueConverter)value;
            return (IValueConverter)Application.Current.Resources[key];
        }

        private View CreateGameTableTemplate()
        {
            // One converter instance serves every width and height binding below. The "W" or "H"
            // parameter is the only thing that differs between those calls.
            IValueConverter sizeConverter = GetConverter("DSFValueConvert");

            var grid = new Grid();

            // Both rows bind to the same path with the same converter and parameter, so they
            // always get equal heights.
            var firstRow = new RowDefinition();
            firstRow.SetBinding(RowDefinition.HeightProperty, new Binding("GLTViewRHeight", converter: sizeConverter, converterParameter: "H"));
            grid.RowDefinitions.Add(firstRow);

            var secondRow = new RowDefinition();
            secondRow.SetBinding(RowDefinition.HeightProperty, new Binding("GLTViewRHeight", converter: sizeConverter, converterParameter: "H"));
            grid.RowDefinitions.Add(secondRow);

            // The two columns have equal star weights (25 and 25), so each takes half the width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            // The background spans both rows and both columns. It is added first, so children
            // added later are drawn over it.
            var backgroundImage = new Image();
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 2);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 2);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding("GameID", converter: GetConverter("GameIDToGameBGImageConverter")));
            backgroundImage.SetBinding(VisualElement.WidthRequestProperty, new Binding("LTViewImgWidth", converter: sizeConverter, converterParameter: "W"));
            backgroundImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("LTViewImgHeight", converter: sizeConverter, converterParameter: "H"));
            grid.Children.Add(backgroundImage);

            var tableNameLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(tableNameLabel, 0);
            Grid.SetColumn(tableNameLabel, 0);
            Grid.SetColumnSpan(tableNameLabel, 2);
            // The name margin is set only on iOS and Android, with a deeper top inset on tablets
            // (28) than on phones (16). Other platforms and idioms keep the default margin.
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                    tableNameLabel.Margin = new Thickness(40, 28, 40, 0);
                else if (Device.Idiom == TargetIdiom.Phone)
                    tableNameLabel.Margin = new Thickness(40, 16, 40, 0);
            }
            // The name is rendered through a span in a FormattedString, so its font family, size
            // and color are set on the span rather than on the label.
            var tableNameSpan = new Span
            {
                FontFamily = "RobotoRegular",
                FontSize = App.DefaultFontSize16,
                TextColor = Color.White
            };
            tableNameSpan.SetBinding(Span.TextProperty, new Binding("TableName"));
            var tableNameText = new FormattedString();
            tableNameText.Spans.Add(tableNameSpan);
            tableNameLabel.FormattedText = tableNameText;
            grid.Children.Add(tableNameLabel);

            // The blinds label sits in row 0 aligned to the bottom. A top margin of 6 with a
            // bottom margin of -6 shifts it 6 units downward without changing its height.
            var blindsLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 6, 0, -6),
                TextColor = Color.White,
                FontSize = App.DefaultFontSize13
            };
            Grid.SetRow(blindsLabel, 0);
            Grid.SetColumn(blindsLabel, 0);
            Grid.SetColumnSpan(blindsLabel, 2);
            // The converter runs first, then the format wraps its result. A converted value "X"
            // shows as "Blinds : X".
            blindsLabel.SetBinding(Label.TextProperty, new Binding("Blinds", converter: GetConverter("BigNumberToKMBConverter"), stringFormat: "Blinds : {0}"));
            grid.Children.Add(blindsLabel);

            var playersIcon = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(playersIcon, 1);
            Grid.SetColumn(playersIcon, 0);
            // The "." path with an explicit source binds to AnimationCLS.Image_User1 itself,
            // ignoring the tile's BindingContext.
            playersIcon.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User1));
            playersIcon.SetBinding(VisualElement.WidthRequestProperty, new Binding("GTInfoImgWidth", converter: sizeConverter, converterParameter: "W"));
            playersIcon.SetBinding(VisualElement.HeightRequestProperty, new Binding("GTInfoImgHeight", converter: sizeConverter, converterParameter: "H"));
            // On platforms other than iOS, Android and UWP, the margin is reset to zero thickness.
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
                playersIcon.Margin = new Thickness(0, 1, 0, 0);
            else if (Device.RuntimePlatform == Device.UWP)
                playersIcon.Margin = new Thickness(0, 5, 0, 0);
            else
                playersIcon.Margin = default(Thickness);
            grid.Children.Add(playersIcon);

            // Start alignment in column 1, paired with the icon's End alignment in column 0, puts
            // the count right beside the icon at the column boundary.
            var playersLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#61FF00"),
                FontSize = App.DefaultFontSize10
            };
            Grid.SetRow(playersLabel, 1);
            Grid.SetColumn(playersLabel, 1);
            playersLabel.SetBinding(Label.TextProperty, new Binding("TotalPlayers"));
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
                playersLabel.Margin = new Thickness(0, 2, 0, 0);
            else if (Device.RuntimePlatform == Device.UWP)
                playersLabel.Margin = new Thickness(-5, 6, 5, 0);
            else
                playersLabel.Margin = default(Thickness);
            grid.Children.Add(playersLabel);

            // This icon spans both columns of row 1 and is centered, so it shares cells with the
            // player icon and count. Being added last, it draws on top of them.
            var gameTypeIcon = new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 3, 0, -3)
            };
            Grid.SetRow(gameTypeIcon, 1);
            Grid.SetColumn(gameTypeIcon, 0);
            Grid.SetColumnSpan(gameTypeIcon, 2);
            gameTypeIcon.SetBinding(Image.SourceProperty, new Binding("GameID", converter: GetConverter("GameIDToGameTypeIconConverter")));
            gameTypeIcon.SetBinding(VisualElement.WidthRequestProperty, new Binding("GTypeImgWidth", converter: sizeConverter, converterParameter: "W"));
            gameTypeIcon.SetBinding(VisualElement.HeightRequestProperty, new Binding("GTypeImgHeight", converter: sizeConverter, converterParameter: "H"));
            grid.Children.Add(gameTypeIcon);

            // No BindingContext is set here, so every binding resolves against the context the
            // grid receives where it is used.
            return grid;
        }
    }
}
