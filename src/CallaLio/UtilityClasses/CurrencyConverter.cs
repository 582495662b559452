using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>An amount as money text: "₹ 1,234.5"; the parameter "JC" or a value without a number passes the text on.</summary>
    public class CurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "";
            if (!double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture).Replace("₹", "").Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out double amount))
                return System.Convert.ToString(value);
            return "₹ " + amount.ToString("#,##0.##", App.CustCultureInfo);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
