/*
 * Builds in code the list cell for one rummy tournament row: a RippleViewCell whose grid stacks a
 * background image, a header, a prize and entry line, a description with a status image, and a
 * four-column info strip. Each label or image takes its text, color or source from a binding to a
 * property name on the bound item. Converters for those bindings are looked up through
 * FindResource. FindResource searches parentValues first, then the application resources, and
 * throws if the key is in neither. AddColumns, AddRows, CreateCaption and CreateValueLabel hold
 * the repeated layout setup, so each section only declares its proportions and content.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Lobby
{
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
        private sealed partial class RummyRowTemplate
        {
            /// <summary>
            /// Creates a new cell and a new view tree on every call, so no two rows share view
            /// instances, and returns it as object. Any converter key that FindResource cannot find
            /// makes this method throw while the row is being built.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // One red shared by the description text and the start time.
                var tourneyRed = Color.FromRgb(176, 3, 20);

                var cell = new RippleViewCell();

                // The outer grid has zero spacing, so the gutter columns and the row heights alone
                // set the gaps between sections.
                var rowGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
                rowGrid.SetValue(BiDi.MarginProperty, new Thickness(4, 8, 4, 8));
                // Star widths 1, 98 and 1 put all content in column 1, which gets 98% of the
                // width, with a 1% gutter on each side.
                AddColumns(rowGrid, 1, 98, 1);
                // The four rows hold, from top to bottom, the header, the prize line, the
                // description and the info strip, and AddRows gives them fixed sizes of 100, 100,
                // 120 and 120.
                AddRows(rowGrid, 100, 100, 120, 120);

                var background = new Image
                {
                    Source = "RummyTourneyRowBG",
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The background starts at the top-left cell and spans every row and column, so it
                // lies behind all four sections; it is added first, so later children draw over
                // it.
                Grid.SetColumn(background, 0);
                Grid.SetRow(background, 0);
                Grid.SetRowSpan(background, 4);
                Grid.SetColumnSpan(background, 4);
                background.SetValue(BiDi.HeightProperty, 180d);
                background.SetValue(BiDi.WidthProperty, 1060d);
                rowGrid.Children.Add(background);

                // Header: tournament name, details caption and arrow
                var headerGrid = new Grid();
                Grid.SetRow(headerGrid, 0);
                Grid.SetColumn(headerGrid, 1);
                // With star widths 75, 15 and 10, the name takes three quarters of the header and
                // leaves narrow columns for the "Details" caption and the arrow.
                AddColumns(headerGrid, 75, 15, 10);
                AddRows(headerGrid, 100);

                var nameLabel = new Label
                {
                    FontSize = App.DefaultFontSize14,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, new Binding("TournamentName"));
                // The name color comes from the item's ColorCode, passed through the
                // TourneyNameColor converter. The cast fails at runtime if that resource is not an
                // IValueConverter.
                nameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: (IValueConverter)FindResource("TourneyNameColor")));
                // The 25-unit left inset matches the description label's inset, so the name and
                // the description line up.
                nameLabel.SetValue(BiDi.MarginProperty, new Thickness(25, 0, 0, 0));
                headerGrid.Children.Add(nameLabel);

                var detailsLabel = new Label
                {
                    Text = "Details",
                    FontSize = App.DefaultFontSize14,
                    TextColor = Color.Gray,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetRow(detailsLabel, 0);
                Grid.SetColumn(detailsLabel, 1);
                headerGrid.Children.Add(detailsLabel);

                var arrowImage = new Image
                {
                    Source = "IconNextArrow",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(arrowImage, 0);
                Grid.SetColumn(arrowImage, 2);
                arrowImage.SetValue(BiDi.HeightProperty, 29d);
                arrowImage.SetValue(BiDi.WidthProperty, 20d);
                headerGrid.Children.Add(arrowImage);

                rowGrid.Children.Add(headerGrid);

                // Prize and entry fee
                var prizeGrid = new Grid();
                Grid.SetRow(prizeGrid, 1);
                Grid.SetColumn(prizeGrid, 1);
                // The trophy sits in a 5% column aligned to its end, so it hugs the prize amount
                // in the 70% column next to it.
                AddColumns(prizeGrid, 5, 70, 25);
                AddRows(prizeGrid, 100);

                var trophyImage = new Image
                {
                    Source = "icon_RummyTrophy",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetRow(trophyImage, 0);
                Grid.SetColumn(trophyImage, 0);
                trophyImage.SetValue(BiDi.HeightProperty, 56d);
                trophyImage.SetValue(BiDi.WidthProperty, 56d);
                prizeGrid.Children.Add(trophyImage);

                var prizeLabel = new Label
                {
                    FontSize = App.DefaultFontSize14,
                    TextColor = Color.Black,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(prizeLabel, 0);
                Grid.SetColumn(prizeLabel, 1);
                // PrizeValue is formatted by the FormateCurrencyConverter resource, which receives
                // the literal string "CurrencySymbol" as its parameter.
                prizeLabel.SetBinding(Label.TextProperty, new Binding("PrizeValue", converter: (IValueConverter)FindResource("FormateCurrencyConverter"), converterParameter: "CurrencySymbol"));
                prizeGrid.Children.Add(prizeLabel);

                var entryLabel = new Label
                {
                    FontSize = App.DefaultFontSize14,
                    TextColor = Color.Gray,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(entryLabel, 0);
                Grid.SetColumn(entryLabel, 2);
                // Spans let the fixed "Entry : " prefix stay gray while only the bound fee turns
                // black, inside one label.
                var entryText = new FormattedString();
                entryText.Spans.Add(new Span { Text = "Entry : " });
                var entryFeeSpan = new Span { TextColor = Color.Black };
                entryFeeSpan.SetBinding(Span.TextProperty, new Binding("EntryFee"));
                entryText.Spans.Add(entryFeeSpan);
                entryLabel.FormattedText = entryText;
                prizeGrid.Children.Add(entryLabel);

                rowGrid.Children.Add(prizeGrid);

                // Description and status
                var descriptionGrid = new Grid();
                Grid.SetRow(descriptionGrid, 2);
                Grid.SetColumn(descriptionGrid, 1);
                AddColumns(descriptionGrid, 70, 30);
                AddRows(descriptionGrid, 120);

                var descriptionLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = App.DefaultFontSize12,
                    TextColor = tourneyRed,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(descriptionLabel, 0);
                Grid.SetColumn(descriptionLabel, 0);
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("TournamentDesc"));
                descriptionLabel.SetValue(BiDi.MarginProperty, new Thickness(25, 0, 0, 0));
                descriptionGrid.Children.Add(descriptionLabel);

                var statusImage = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(statusImage, 0);
                Grid.SetColumn(statusImage, 1);
                // The image source is produced from the item's Status by the
                // RummyInverseBoolConverter resource, so Status alone decides which picture shows.
                statusImage.SetBinding(Image.SourceProperty, new Binding("Status", converter: (IValueConverter)FindResource("RummyInverseBoolConverter")));
                statusImage.SetValue(BiDi.HeightProperty, 96d);
                statusImage.SetValue(BiDi.WidthProperty, 344d);
                descriptionGrid.Children.Add(statusImage);

                rowGrid.Children.Add(descriptionGrid);

                // Winners, players, format and start time
                var infoGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                Grid.SetRow(infoGrid, 3);
                Grid.SetColumn(infoGrid, 1);
                // Star widths 20, 29, 29 and 22 give the winners, players, format and start-time
                // pairs their shares of the width. Row 0 holds the captions and row 1 holds the
                // values.
                AddColumns(infoGrid, 20, 29, 29, 22);
                AddRows(infoGrid, 65, 55);

                infoGrid.Children.Add(CreateCaption("Winners", 0));

                var winnersLabel = CreateValueLabel(0);
                winnersLabel.TextColor = Color.Black;
                winnersLabel.SetBinding(Label.TextProperty, new Binding("TotalWinners"));
                infoGrid.Children.Add(winnersLabel);

                infoGrid.Children.Add(CreateCaption("Playes", 1));

                var playersLabel = CreateValueLabel(1);
                var playersText = new FormattedString();
                var playerCountSpan = new Span { TextColor = Color.Black };
                // With TargetNullValue set, a null PlayerCount shows "0". An item with no counts
                // therefore reads "0 / 0", not " / ".
                playerCountSpan.SetBinding(Span.TextProperty, new Binding("PlayerCount") { TargetNullValue = "0" });
                playersText.Spans.Add(playerCountSpan);
                playersText.Spans.Add(new Span { Text = " / " });
                var maxPlayerSpan = new Span { TextColor = Color.Black };
                maxPlayerSpan.SetBinding(Span.TextProperty, new Binding("MaxPlayer") { TargetNullValue = "0" });
                playersText.Spans.Add(maxPlayerSpan);
                playersLabel.FormattedText = playersText;
                infoGrid.Children.Add(playersLabel);

                infoGrid.Children.Add(CreateCaption("Format", 2));

                var formatLabel = CreateValueLabel(2);
                // The format value is fixed text and does not come from the bound item.
                formatLabel.Text = "Deals";
                formatLabel.TextColor = Color.Black;
                infoGrid.Children.Add(formatLabel);

                infoGrid.Children.Add(CreateCaption("Tournament Start", 3));

                var startLabel = CreateValueLabel(3);
                // StartDateTime goes through the UTCDateTimeConverter resource with the parameter
                // "Time", and the result is shown in the shared red.
                startLabel.SetBinding(Label.TextProperty, new Binding("StartDateTime", converter: (IValueConverter)FindResource("UTCDateTimeConverter"), converterParameter: "Time"));
                startLabel.TextColor = tourneyRed;
                infoGrid.Children.Add(startLabel);

                rowGrid.Children.Add(infoGrid);

                cell.View = rowGrid;
                return cell;
            }

            /// <summary>
            /// Works like a StaticResource lookup. The first element in parentValues whose
            /// Resources dictionary holds the key wins, so an earlier entry hides the same key
            /// further on.
            /// </summary>
            private object FindResource(string key)
            {
                // A null parentValues skips the local search and goes straight to the application
                // resources.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // Entries that are not VisualElements, or that have no Resources, are
                        // passed over and do not stop the loop.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }

                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                // Runs only when neither the parents nor the application hold the key, and the
                // exception carries the missing key in its message.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            /// <summary>
            /// Each value becomes a star-sized column, so only the ratios matter: for example, 70
            /// and 30 split the width 70:30.
            /// </summary>
            private static void AddColumns(Grid grid, params double[] stars)
            {
                foreach (var star in stars)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(star, GridUnitType.Star) });
            }

            /// <summary>
            /// Unlike the columns, rows are given absolute GridLength values, set through
            /// BiDi.RowHeightProperty rather than through Height directly.
            /// </summary>
            private static void AddRows(Grid grid, params double[] heights)
            {
                foreach (var height in heights)
                {
                    var row = new RowDefinition();
                    row.SetValue(BiDi.RowHeightProperty, new GridLength(height));
                    grid.RowDefinitions.Add(row);
                }
            }

            /// <summary>
            /// A caption goes in row 0 of its column, with a 10-unit top margin, so it sits just
            /// above the value that CreateValueLabel places in row 1 of the same column.
            /// </summary>
            private static Label CreateCaption(string text, int column)
            {
                var label = new Label
                {
                    Text = text,
                    FontSize = App.DefaultFontSize10,
                    TextColor = Color.Gray,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, column);
                label.SetValue(BiDi.MarginProperty, new Thickness(0, 10, 0, 0));
                return label;
            }

            /// <summary>
            /// The value label is returned without text or color, so each caller sets its own
            /// binding or fixed text and its own color.
            /// </summary>
            private static Label CreateValueLabel(int column)
            {
                var label = new Label
                {
                    FontSize = App.DefaultFontSize10,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(label, 1);
                Grid.SetColumn(label, column);
                return label;
            }
        }
    }
}
