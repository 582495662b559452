/*
 * Tests whether the converter parameter's text contains the bound value's text, the reverse of
 * StringToBooleanConverter2.
 */
using Xamarin.Forms;
using System;
using System.Globalization;

namespace CallaLio.UtilityClasses
{
    public class StringToBooleanConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string valueParameter = System.Convert.ToString(parameter);
            string valueConverter = System.Convert.ToString(value);
            // A null or empty value matches any parameter. Example: parameter "1,3,5" with value
            // "3" gives true, and with value "35" gives false.
            return valueParameter.Contains(valueConverter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }

        #endregion
    }
}
