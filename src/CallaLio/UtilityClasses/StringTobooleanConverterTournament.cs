/*
 * Reads a tournament flag that arrives as text or a number as a boolean.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>True for a set value other than "0" or "false".</summary>
    public class StringTobooleanConverterTournament : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            // "0", "false" in any case, null and blank all give false. Anything else is true, so
            // "1", "Y" and even "no" count as set.
            return !string.IsNullOrWhiteSpace(text) && text != "0" && !string.Equals(text, "false", StringComparison.OrdinalIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
