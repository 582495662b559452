/*
 * Shows a hand's start time, sent as UTC text, in the phone's local time zone. The text is day,
 * short month, year and 12-hour time with AM/PM.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// A hand's start (a UTC date-time from the server) in the phone's local time.
    /// </summary>
    public class HandHistoryStartDate : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            // Text without a zone is taken as UTC, and the invariant culture fixes the parse
            // format. Text that does not parse gives an empty string.
            if (!DateTime.TryParse(System.Convert.ToString(value), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date))
                return string.Empty;
            // SpecifyKind marks the value as UTC, so ToLocalTime shifts it by the phone's offset.
            return DateTime.SpecifyKind(date, DateTimeKind.Utc).ToLocalTime().ToString("dd MMM yyyy hh:mm tt", CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
