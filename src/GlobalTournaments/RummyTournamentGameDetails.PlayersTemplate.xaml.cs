/*
 * Builds the row template for a list of tournament players: each row is a one-row, three-column
 * grid with a dark box behind three centred white labels bound to the item's Position, PlayerName
 * and Status, wrapped in a RippleViewCell. CreatePlayerRowTemplate supplies the grid and
 * background and calls CreateCellLabel once per column for the labels.
 */
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GlobalTournaments
{
    public partial class RummyTournamentGameDetails : ContentPage
    {
        private static DataTemplate CreatePlayerRowTemplate()
        {
            // The factory lambda runs for each cell the list creates, so every row gets its own
            // grid and labels instead of sharing view instances.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnSpacing = 0d,
                    RowSpacing = 0d
                };

                var row = new RowDefinition();
                row.SetValue(BiDi.RowHeightProperty, new GridLength(115d, GridUnitType.Absolute));
                grid.RowDefinitions.Add(row);

                // Star widths are relative, so 33.33, 33.34 and 33.33 split the width into
                // near-equal thirds.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.34d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33d, GridUnitType.Star) });

                var background = new BoxView
                {
                    BackgroundColor = Color.FromHex("#212121")
                };
                background.SetValue(BiDi.MarginProperty, new Thickness(12d, 5d));
                Grid.SetRow(background, 0);
                Grid.SetColumn(background, 0);
                // Spanning all three columns makes one continuous backdrop, and adding it before
                // the labels keeps it drawn beneath them.
                Grid.SetColumnSpan(background, 3);
                grid.Children.Add(background);

                grid.Children.Add(CreateCellLabel("Position", 0));
                grid.Children.Add(CreateCellLabel("PlayerName", 1));
                grid.Children.Add(CreateCellLabel("Status", 2));

                return new RippleViewCell { View = grid };
            });
        }

        private static Label CreateCellLabel(string bindingPath, int column)
        {
            var label = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            // The path resolves against each cell's BindingContext, the list item for that row.
            label.SetBinding(Label.TextProperty, new Binding(bindingPath));
            return label;
        }
    }
}
