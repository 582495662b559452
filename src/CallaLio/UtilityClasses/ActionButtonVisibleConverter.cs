/*
 * Returns true when the bound value's text contains the converter parameter's text, which is how a
 * control can be shown or hidden by a code inside the value.
 */
using Xamarin.Forms;
using System;
using System.Globalization;

namespace CallaLio.UtilityClasses
{
    public class ActionButtonVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Convert.ToString turns null into an empty string, so a null parameter matches
                // any value. Example: value "FCR" with parameter "C" gives true.
                return System.Convert.ToString(value).Contains(System.Convert.ToString(parameter));
            }
            catch (Exception ex)
            {
                // On any error the control is left visible.
                ModCommon.TraceLog("Error ActionButtonVisibleConverter[INNER] " + ex.Message + ex.StackTrace);
                return true;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ModCommon.TraceLog("Error ActionButtonVisibleConverter");
            return true;
        }
    }
}
