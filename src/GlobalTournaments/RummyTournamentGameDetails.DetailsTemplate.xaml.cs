/*
 * Supplies the row template for a tournament details list, plus an appearing hook that logs any
 * exception from the base call instead of letting it escape. Each row is a three-column grid over
 * a dark background box. The row shows the bound item's ColumnName on the left, a dash in the
 * middle and ColumnData on the right.
 */
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using CallaLio.NativeControls;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GlobalTournaments
{
    public partial class RummyTournamentGameDetails : ContentPage
    {
        /// <summary>
        /// The base call is wrapped so a failure while the page appears is only written to the
        /// trace log with the error message.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnAppearing " + ex.Message);
            }
        }

        private DataTemplate CreateTourneyDetailsItemTemplate()
        {
            // The factory runs once for each cell the list creates, so every row gets its own grid
            // and labels; a Xamarin view can have only one parent.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                // There is one row with a fixed height of 115. The star widths split the width
                // 45:5:50, so a 400-wide row gives columns of 180, 20 and 200.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(115) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

                // The background spans all three columns and is added first, so the labels added
                // after it draw on top of it.
                var background = new BoxView
                {
                    BackgroundColor = Color.FromRgb(33, 33, 33),
                    Margin = new Thickness(15, 5)
                };
                Grid.SetRow(background, 0);
                Grid.SetColumn(background, 0);
                Grid.SetColumnSpan(background, 3);
                grid.Children.Add(background);

                var nameLabel = new Label
                {
                    FontSize = App.DefaultFontSize14,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(30, 0)
                };
                // The text colour comes from the CommonLabelColor dynamic resource style, so it
                // follows that resource if it changes at runtime.
                nameLabel.SetBinding(Label.TextProperty, "ColumnName");
                nameLabel.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 0);
                grid.Children.Add(nameLabel);

                var separatorLabel = new Label
                {
                    FontSize = App.DefaultFontSize14,
                    Text = "-",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                separatorLabel.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
                Grid.SetRow(separatorLabel, 0);
                Grid.SetColumn(separatorLabel, 1);
                grid.Children.Add(separatorLabel);

                var dataLabel = new Label
                {
                    FontSize = App.DefaultFontSize14,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(30, 0)
                };
                // The data label sets white text directly rather than using the shared label
                // style.
                dataLabel.SetBinding(Label.TextProperty, "ColumnData");
                Grid.SetRow(dataLabel, 0);
                Grid.SetColumn(dataLabel, 2);
                grid.Children.Add(dataLabel);

                return new RippleViewCell { View = grid };
            });
        }
    }
}
