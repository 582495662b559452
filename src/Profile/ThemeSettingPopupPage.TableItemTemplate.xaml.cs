/*
 * Builds the per-item view for a list of themes: each item becomes a five-row, four-column grid
 * with a bound theme image, an overlay image whose visibility is bound, and a bound name label
 * beneath them. The template reads TableImage, ImageOpacity2 and TableDisplayName from each item's
 * binding context, so any item type used with it must expose those properties. Row heights come
 * from AnimationCLS values, so changing those values resizes every item.
 */
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CallaLio.Views.Profile
{
    public partial class ThemeSettingPopupPage : PopupPage
    {

        private DataTemplate CreateTableItemTemplate()
        {
            // The factory lambda runs for each item the template creates, so every item gets its
            // own grid and controls instead of sharing one instance.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Rows 0 and 4 pad the top and bottom, row 1 is left empty as spacing, row 2 holds
                // both images and row 3 holds the name.
                grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameBlankRowSpacing });
                grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameSpacingRowHeight });
                grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameTableRowHeight });
                grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameHeaderRowHeight });
                grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.TheameBlankRowSpacing });
                // The star weights add up to 100, so columns 1 and 2 together take 95% of the
                // width, leaving a 2.5% margin on each side.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });

                var tableImage = new Image
                {
                    HeightRequest = AnimationCLS.TheameTableRowHeight,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    Margin = new Thickness(10)
                };
                tableImage.SetBinding(Image.SourceProperty, "TableImage");
                Grid.SetRow(tableImage, 2);
                Grid.SetColumn(tableImage, 1);
                Grid.SetColumnSpan(tableImage, 2);
                grid.Children.Add(tableImage);

                // It shares tableImage's cell and is added after it, so it draws on top of the
                // theme image whenever it is visible.
                var selectedImage = new Image
                {
                    Source = "SelectedTableTheme",
                    HeightRequest = AnimationCLS.TheameTableRowHeight,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit
                };
                Grid.SetRow(selectedImage, 2);
                Grid.SetColumn(selectedImage, 1);
                Grid.SetColumnSpan(selectedImage, 2);
                selectedImage.SetBinding(VisualElement.IsVisibleProperty, "ImageOpacity2");
                grid.Children.Add(selectedImage);

                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    TextColor = Color.FromHex("#F7C639"),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = App.DefaultFontSize13
                };
                // Row 3 uses the header row height, which places the name directly below the
                // images.
                Grid.SetRow(nameLabel, 3);
                Grid.SetColumn(nameLabel, 1);
                Grid.SetColumnSpan(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, "TableDisplayName");
                grid.Children.Add(nameLabel);

                return grid;
            });
        }
    }
}
