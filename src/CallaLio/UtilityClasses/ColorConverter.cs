/*
 * Turns a bound colour value into a Color for a view.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>A colour written as "#RRGGBB" to a Color; no value gives white.</summary>
    public class ColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A Color passes straight through. Null or blank text gives white, and any other text
            // goes to Color.FromHex, so "#FF0000" gives red.
            if (value is Color color)
                return color;
            string text = value?.ToString();
            return string.IsNullOrWhiteSpace(text) ? Color.White : Color.FromHex(text);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
