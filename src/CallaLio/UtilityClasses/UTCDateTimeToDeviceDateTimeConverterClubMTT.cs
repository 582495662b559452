using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>A UTC date and time as the device's local time text; the parameter "Date" or "Time" keeps that part.</summary>
    public class UTCDateTimeToDeviceDateTimeConverterClubMTT : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !DateTime.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime utc))
                return System.Convert.ToString(value);
            DateTime local = DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime();
            switch (System.Convert.ToString(parameter))
            {
                case "Date": return local.ToString("dd MMM yyyy", CultureInfo.InvariantCulture);
                case "Time": return local.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                default: return local.ToString("dd MMM yyyy hh:mm tt", CultureInfo.InvariantCulture);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
