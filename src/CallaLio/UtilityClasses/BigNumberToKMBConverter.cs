using CallaLio.Models;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// A number shortened with K, M or B (1250 → 1.25K); text that is no number ("5/10") passes through.
    /// </summary>
    public class BigNumberToKMBConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : ModCommon.ToValidKMB(System.Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
