/*
 * Builds, in code, the row template for the hand-history list in the PlayerHandHistory popup.
 * GetLoadDataTemplate returns a DataTemplate whose factory creates a new one-row, six-column Grid
 * holding an image and labels bound to PlayerPosition, Nickname, ActionType, ActionAmount and
 * PlayerCurrentCredit. Every converter is looked up by key through GetConverter, which checks the
 * page's own resources before the application's.
 */
using System;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        public DataTemplate GetLoadDataTemplate()
        {

            // The factory builds fresh controls each time it is invoked, so rows share no views.
            // The bindings name no Source, so they resolve against whatever BindingContext each
            // generated row receives.
            return new DataTemplate(() =>
            {
                // Only the first returned value is used, as the fixed height of the single row.
                var mainSizes = AnimationCLS.GetSizeDependingOnScreenResolution(H: 47, isContainFontSize: false);

                double defaultFontSize = App.DefaultFontSize12;

                // The star widths 15, 25, 20, 20, 10 and 10 add up to 100, so each reads as a
                // percentage of the row width. For example, the nickname column gets a quarter and
                // each of the last two gets a tenth.
                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(4),
                    RowDefinitions =
                    {
                        new RowDefinition {Height = new GridLength(mainSizes[0]) },
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("15*")},
                        new ColumnDefinition {Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25*")},
                        new ColumnDefinition {Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("20*")},
                        new ColumnDefinition {Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("20*")},
                        new ColumnDefinition {Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("10*")},
                        new ColumnDefinition {Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("10*")}

                    }
                };

                var playerPositionImage = new Image
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0)
                };
                playerPositionImage.SetBinding(Image.SourceProperty, new Binding("PlayerPosition", converter: GetConverter("HHPlayerPosition")));
                Grid.SetRow(playerPositionImage, 0);
                Grid.SetColumn(playerPositionImage, 0);
                grid.Children.Add(playerPositionImage);

                var nicknameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = defaultFontSize
                };
                // The colour is driven by ActionType rather than by the nickname. The same
                // converter is reused on the amount and credit labels, so all three texts share
                // one colour per row.
                nicknameLabel.SetBinding(Label.TextColorProperty, new Binding("ActionType", converter: GetConverter("HHWinnerTextColor")));
                nicknameLabel.SetBinding(Label.TextProperty, new Binding("Nickname"));
                Grid.SetRow(nicknameLabel, 0);
                Grid.SetColumn(nicknameLabel, 1);
                grid.Children.Add(nicknameLabel);

                var actionImage = new Image
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0)
                };
                actionImage.SetBinding(Image.SourceProperty, new Binding("ActionType", converter: GetConverter("HHPlayerAction")));
                Grid.SetRow(actionImage, 0);
                Grid.SetColumn(actionImage, 2);
                grid.Children.Add(actionImage);

                var actionAmountLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = defaultFontSize
                };
                // The converter runs before StringFormat. The "0.##" pattern therefore shapes only
                // what the converter returns; a plain number such as 1234.5678 would show as
                // 1234.57.
                actionAmountLabel.SetBinding(Label.TextProperty, new Binding("ActionAmount", converter: GetConverter("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                actionAmountLabel.SetBinding(Label.TextColorProperty, new Binding("ActionType", converter: GetConverter("HHWinnerTextColor")));
                Grid.SetRow(actionAmountLabel, 0);
                Grid.SetColumn(actionAmountLabel, 3);
                // This spans columns 3 and 4, while the credit label below spans 4 and 5. The two
                // share column 4 and are kept apart only by start versus end alignment.
                Grid.SetColumnSpan(actionAmountLabel, 2);
                grid.Children.Add(actionAmountLabel);

                var currentCreditLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0),
                    FontSize = defaultFontSize
                };
                currentCreditLabel.SetBinding(Label.TextProperty, new Binding("PlayerCurrentCredit", converter: GetConverter("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                currentCreditLabel.SetBinding(Label.TextColorProperty, new Binding("ActionType", converter: GetConverter("HHWinnerTextColor")));
                Grid.SetRow(currentCreditLabel, 0);
                Grid.SetColumn(currentCreditLabel, 4);
                Grid.SetColumnSpan(currentCreditLabel, 2);
                grid.Children.Add(currentCreditLabel);

                return grid;
            });
        }

        /// <summary>
        /// Returns null when the key is in neither dictionary, or when the stored value is not an
        /// IValueConverter. A binding given a null converter passes the raw value through
        /// unchanged.
        /// </summary>
        private IValueConverter GetConverter(string key)
        {
            object value;
            // A key found on the page wins outright. If that value is not a converter, null is
            // returned and the application resources are never consulted.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }

    }
}
