using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>A UTC date and time (DateTime or text) in the phone's local time, "dd MMM yyyy hh:mm tt".</summary>
    public class UTCDateTimeToDeviceDateTimeConverterClubMTT : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime time;
            if (value is DateTime dateTime)
                time = dateTime;
            else if (!DateTime.TryParse(value?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out time))
                return value?.ToString();
            return DateTime.SpecifyKind(time, DateTimeKind.Utc).ToLocalTime().ToString("dd MMM yyyy hh:mm tt", CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
