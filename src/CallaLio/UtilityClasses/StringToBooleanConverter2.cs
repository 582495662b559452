/*
 * Returns true when the bound value's text contains the parameter's text, and a null parameter
 * becomes empty and matches anything. Errors are logged and read as false.
 */
using Xamarin.Forms;
using System;
using System.Globalization;

namespace CallaLio.UtilityClasses
{
        public class StringToBooleanConverter2 : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
            try
            {
                // Example: value "FCR" with parameter "R" gives true.
                return System.Convert.ToString(value).Contains(System.Convert.ToString(parameter));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error StringToBooleanConverter2[INNER] " + ex.Message + ex.StackTrace);
                return false;
            }
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Conversion back only logs and reports false.
                ModCommon.TraceLog("Error StringToBooleanConverter2");
                return false;
            }
        }
}
