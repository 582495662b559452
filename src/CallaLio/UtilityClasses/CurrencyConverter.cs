using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// An amount as money text, "1,250.50"; the parameter "CurrencySymbol" puts "₹ " before it.
    /// A value that is not a number (a text already formatted) is shown as it is.
    /// </summary>
    public class CurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value?.ToString() ?? "";
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out double amount))
                text = amount.ToString("#,0.00", CultureInfo.InvariantCulture);
            return Convert(parameter) + text;
        }

        static string Convert(object parameter) => parameter as string == "CurrencySymbol" ? "₹ " : "";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
