using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>An amount as "₹1,234.5"; with the parameter 'WithoutSymbol', as "1,234.5".</summary>
    public class CurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                    return "";
                string text = System.Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("#,##0.##", App.CustCultureInfo);
                return Equals(parameter, "WithoutSymbol") ? text : "₹" + text;
            }
            catch (Exception)
            {
                return value?.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
