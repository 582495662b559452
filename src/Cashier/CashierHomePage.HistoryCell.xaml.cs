/*
 * Builds the row cell for the cashier history list. Each row is a one-row grid that places a date
 * badge, amount, type and reference side by side. The labels are bound to an item's DATE, Amount,
 * TYPE and REFERENCE properties. The date and amount pass through value converters, which are
 * looked up by key in the page resources first and then in the application resources.
 */
using System.Net.NetworkInformation;
using CallaLio.LanguageHelpers;
using CallaLio.UtilityClasses;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        private ViewCell CreateHistoryItemCell()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            // The six star weights add up to 100 (1+20+32+15+31+1), so each weight is the column's
            // percentage of the row width. Columns 0 and 5 are thin 1% margins at either edge.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(31, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = AnimationCLS.DHistoryListRowHeight });

            var dateBackground = new Image
            {
                Source = "date_bg",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = AnimationCLS.DashDateBGWidth,
                HeightRequest = AnimationCLS.DashDateBGHeight
            };
            // The background image and the date label share column 1. The label is added after the
            // image, so it is drawn on top of it.
            Grid.SetRow(dateBackground, 0);
            Grid.SetColumn(dateBackground, 1);
            grid.Children.Add(dateBackground);

            var dateLabel = new Label
            {
                TextColor = Color.White,
                FontSize = App.DefaultFontSize10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // If no converter is found for the key, the converter is null and the binding shows
            // the raw DATE value.
            dateLabel.SetBinding(Label.TextProperty, new Binding("DATE", converter: GetHistoryConverter("dateTimeToDateConverter")));
            Grid.SetRow(dateLabel, 0);
            Grid.SetColumn(dateLabel, 1);
            grid.Children.Add(dateLabel);

            var amountLabel = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // The amount gets the widest column (32%) and is centred in it, while type and
            // reference are aligned to the start of their columns.
            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", converter: GetHistoryConverter("CurrencyConverter")));
            Grid.SetRow(amountLabel, 0);
            Grid.SetColumn(amountLabel, 2);
            grid.Children.Add(amountLabel);

            var typeLabel = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            typeLabel.SetBinding(Label.TextProperty, new Binding("TYPE"));
            Grid.SetRow(typeLabel, 0);
            Grid.SetColumn(typeLabel, 3);
            grid.Children.Add(typeLabel);

            var referenceLabel = new Label
            {
                FontSize = App.DefaultFontSize12,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            referenceLabel.SetBinding(Label.TextProperty, new Binding("REFERENCE"));
            Grid.SetRow(referenceLabel, 0);
            Grid.SetColumn(referenceLabel, 4);
            grid.Children.Add(referenceLabel);

            // Each call builds a new grid and new child views, so no view is shared between cells.
            return new ViewCell { View = grid };
        }

        /// <summary>
        /// Page resources are checked before application resources. If the page holds the key but
        /// the value is not an IValueConverter, the result is null and the application resources
        /// are not consulted. A key missing from both also gives null.
        /// </summary>
        private IValueConverter GetHistoryConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
