/*
 * Builds, in code, the cell shown for each item of a list: a one-row grid with four proportional
 * columns, a dark inset background bar and four white labels bound to the item's Round, Duration,
 * Players and Qualifier values. The grid is wrapped in a RippleViewCell and returned typed as
 * object, so callers must cast it before use.
 */
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using Xamarin.Forms;
namespace CallaLio.Views.GlobalTournaments
{
    #region "Preinitialize"

    public partial class RummyTournamentGameDetails : ContentPage
    {
        /// <summary>
        /// Creates new, independent views on every call with no shared state, so each returned cell
        /// owns its own grid and labels.
        /// </summary>
        object LoadDataTemplate()
        {
            Grid grid = new Grid();
            // Zero spacing keeps the four columns flush, so the background reads as one continuous
            // bar behind them.
            grid.ColumnSpacing = 0d;
            grid.RowSpacing = 0d;

            RowDefinition row = new RowDefinition();
            // The single row has a fixed height of 115 units, and every child below sits in row 0.
            row.SetValue(BiDi.RowHeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("115"));
            grid.RowDefinitions.Add(row);

            ColumnDefinition roundColumn = new ColumnDefinition();
            // Star widths are relative: 15 + 3 × 28.33 = 99.99, so this column gets about 15% of
            // the width and each of the other three gets about 28.33%.
            roundColumn.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("15*"));
            grid.ColumnDefinitions.Add(roundColumn);
            ColumnDefinition durationColumn = new ColumnDefinition();
            durationColumn.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("28.33*"));
            grid.ColumnDefinitions.Add(durationColumn);
            ColumnDefinition playersColumn = new ColumnDefinition();
            playersColumn.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("28.33*"));
            grid.ColumnDefinitions.Add(playersColumn);
            ColumnDefinition qualifierColumn = new ColumnDefinition();
            qualifierColumn.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("28.33*"));
            grid.ColumnDefinitions.Add(qualifierColumn);

            BoxView background = new BoxView();
            background.SetValue(Grid.RowProperty, 0);
            background.SetValue(Grid.ColumnProperty, 0);
            // Spanning all four columns and added before the labels, the background renders
            // underneath them. The 12-by-5 margin insets it, leaving a gap between adjacent rows.
            background.SetValue(Grid.ColumnSpanProperty, 4);
            // Each colour channel is about 0.129, roughly 33 of 255, which gives an opaque dark
            // grey.
            background.BackgroundColor = new Color(0.12941177189350128, 0.12941177189350128, 0.12941177189350128, 1);
            background.SetValue(BiDi.MarginProperty, new Thickness(12, 5));
            grid.Children.Add(background);

            Label roundLabel = new Label();
            roundLabel.SetValue(Grid.RowProperty, 0);
            roundLabel.SetValue(Grid.ColumnProperty, 0);
            roundLabel.FontSize = App.DefaultFontSize12;
            // Binding paths resolve against the cell's BindingContext, which Xamarin.Forms passes
            // down to the grid and its labels.
            roundLabel.SetBinding(Label.TextProperty, "Round");
            roundLabel.TextColor = Color.White;
            roundLabel.VerticalOptions = LayoutOptions.Center;
            roundLabel.HorizontalOptions = LayoutOptions.Center;
            grid.Children.Add(roundLabel);

            Label durationLabel = new Label();
            durationLabel.SetValue(Grid.RowProperty, 0);
            durationLabel.SetValue(Grid.ColumnProperty, 1);
            durationLabel.FontSize = App.DefaultFontSize12;
            durationLabel.SetBinding(Label.TextProperty, "Duration");
            durationLabel.TextColor = Color.White;
            durationLabel.VerticalOptions = LayoutOptions.Center;
            durationLabel.HorizontalOptions = LayoutOptions.Center;
            grid.Children.Add(durationLabel);

            Label playersLabel = new Label();
            playersLabel.SetValue(Grid.RowProperty, 0);
            playersLabel.SetValue(Grid.ColumnProperty, 2);
            playersLabel.FontSize = App.DefaultFontSize12;
            playersLabel.SetBinding(Label.TextProperty, "Players");
            playersLabel.TextColor = Color.White;
            playersLabel.VerticalOptions = LayoutOptions.Center;
            // Players and Qualifier are start-aligned, while Round and Duration are centered.
            playersLabel.HorizontalOptions = LayoutOptions.Start;
            grid.Children.Add(playersLabel);

            Label qualifierLabel = new Label();
            qualifierLabel.SetValue(Grid.RowProperty, 0);
            qualifierLabel.SetValue(Grid.ColumnProperty, 3);
            qualifierLabel.FontSize = App.DefaultFontSize12;
            qualifierLabel.SetBinding(Label.TextProperty, "Qualifier");
            qualifierLabel.TextColor = Color.White;
            qualifierLabel.VerticalOptions = LayoutOptions.Center;
            qualifierLabel.HorizontalOptions = LayoutOptions.Start;
            grid.Children.Add(qualifierLabel);

            RippleViewCell cell = new RippleViewCell();
            // The grid becomes the cell's content, and the cell, not the grid, is what gets
            // returned.
            cell.View = grid;
            return cell;
        }
    }

    #endregion
}
