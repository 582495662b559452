/*
 * Builds the visual for one transaction row in the cashier home page list. The row is a
 * four-column grid whose labels bind to the bound item's TYPE, Amount, DATE and REFERENCE values,
 * with a thin separator line across the bottom. The amount and date labels need converters.
 * FindResource looks these up by key, first in the resources of the enclosing elements and then in
 * the application's resources.
 */
namespace CallaLio.Views.Cashier {
    using System.Collections.Generic;
    using Xamarin.Forms;
    
    
    public partial class CashierHomePage : global::Xamarin.Forms.ContentPage {
        
        private sealed partial class TransactionRowTemplate {
            
            /// <summary>
            /// FindResource searches these in array order, and the first match wins; when the array
            /// is null, only application resources are checked.
            /// </summary>
            private object[] parentValues;
            
            internal object LoadDataTemplate() {
                // The 60-unit third column is sized first, and the star columns share what is left
                // in a 20:20:35 ratio; with 375 units left, they get 100, 100 and 175.
                var rowGrid = new Grid {
                    Margin = new Thickness(2D),
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) }
                    },
                    RowDefinitions = {
                        new RowDefinition { Height = new GridLength(55, GridUnitType.Star) }
                    }
                };
                
                var typeLabel = new Label {
                    FontSize = 11D,
                    TextColor = new Color(1D, 1D, 1D, 1D),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(typeLabel, 0);
                typeLabel.SetBinding(Label.TextProperty, new Binding("TYPE"));
                rowGrid.Children.Add(typeLabel);
                
                var amountLabel = new Label {
                    TextColor = new Color(1D, 1D, 1D, 1D),
                    FontSize = 11D,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(amountLabel, 0);
                Grid.SetColumn(amountLabel, 1);
                // FindResource throws if the converter key is missing, so building the row fails
                // instead of showing an unconverted amount.
                amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", converter: (IValueConverter)FindResource("CurrencyConverter")));
                rowGrid.Children.Add(amountLabel);
                
                var dateLabel = new Label {
                    FontSize = 10D,
                    TextColor = new Color(1D, 1D, 1D, 1D),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(dateLabel, 2);
                // The escaped colon in the format string stays literal, and "hh" with "tt" gives
                // 12-hour time with an AM/PM marker.
                dateLabel.SetBinding(Label.TextProperty, new Binding("DATE", converter: (IValueConverter)FindResource("utcdateTimeToDateConverter"), stringFormat: "{0:MMM dd, yyyy - hh\\:mm tt}"));
                rowGrid.Children.Add(dateLabel);
                
                var referenceLabel = new Label {
                    FontSize = 10D,
                    TextColor = new Color(1D, 1D, 1D, 1D),
                    MaxLines = 3,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(referenceLabel, 3);
                referenceLabel.SetBinding(Label.TextProperty, new Binding("REFERENCE"));
                rowGrid.Children.Add(referenceLabel);
                
                // With no row set, the separator sits in row 0, and End alignment draws it along
                // the bottom edge beneath the labels.
                var separator = new BoxView {
                    HeightRequest = 1D,
                    Opacity = 0.7D,
                    BackgroundColor = Color.DarkSlateGray,
                    VerticalOptions = LayoutOptions.End
                };
                // The separator spans all four columns, so it covers the full row width.
                Grid.SetColumnSpan(separator, 4);
                rowGrid.Children.Add(separator);
                
                return rowGrid;
            }
            
            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        // Entries that are not VisualElements, or that have no resources, are
                        // skipped rather than stopping the search.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value)) {
                            return value;
                        }
                    }
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue)) {
                    return appValue;
                }
                // This is reached when neither the enclosing elements nor the application define
                // the key.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
