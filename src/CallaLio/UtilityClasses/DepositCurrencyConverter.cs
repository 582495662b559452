/*
 * Formats a deposit amount as money text by handing the work to CurrencyConverter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>An amount as money text with the currency symbol: "₹ 1,234.5".</summary>
    public class DepositCurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is passed on, so the "₹ " prefix appears only for "CurrencySymbol". A
            // number gets two decimals, so 1234.5 gives "1,234.50".
            return new CurrencyConverter().Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
