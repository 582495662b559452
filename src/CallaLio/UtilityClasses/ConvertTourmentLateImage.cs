/*
 * Turns a late-registration flag into the bool that shows or hides its badge.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>Shows the late-registration badge when the flag is set.</summary>
    public class ConvertTourmentLateImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A bool passes through. Any other value is true only when its text is "true" in any
            // letter case, so "True" shows the badge while null or "1" hides it.
            return value is bool b ? b : string.Equals(System.Convert.ToString(value), "true", StringComparison.OrdinalIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
