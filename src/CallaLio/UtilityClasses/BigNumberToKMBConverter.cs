using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// An amount to a short figure: 2500 to "2.5K", 1200000 to "1.2M", 3000000000 to "3B";
    /// below 1000 the amount as it is. Text that is no number passes through.
    /// </summary>
    public class BigNumberToKMBConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out double amount))
                return value;
            double size = Math.Abs(amount);
            if (size >= 1e9) return (amount / 1e9).ToString("0.##", CultureInfo.InvariantCulture) + "B";
            if (size >= 1e6) return (amount / 1e6).ToString("0.##", CultureInfo.InvariantCulture) + "M";
            if (size >= 1e3) return (amount / 1e3).ToString("0.##", CultureInfo.InvariantCulture) + "K";
            return amount.ToString("0.##", CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
