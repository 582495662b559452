/*
 * Turns a bound rebuy or add-on value into a boolean for the badge, reading any type as invariant
 * text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>Shows a rebuy or add-on badge when the count is set and not 0.</summary>
    public class ConvertTourmentRImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            // A bool false turns into "False" and hides the badge, just like null, blank or "0";
            // "2" or "true" shows it.
            return !string.IsNullOrWhiteSpace(text) && text != "0" && !string.Equals(text, "false", StringComparison.OrdinalIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
