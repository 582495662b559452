using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// A UTC date and time to the phone's local time: parameter "Date" gives the date, "Time" the
    /// time, none both. Text that is no date passes through.
    /// </summary>
    public class UTCDateTimeToDeviceDateTimeConverterClubMTT : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime utc;
            if (value is DateTime dateTime)
                utc = dateTime;
            else if (!DateTime.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out utc))
                return value;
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
            throw new NotSupportedException();
        }
    }
}
