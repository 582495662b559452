/*
 * Two converters turn a bound value's text into a bool. The first is true when the text is null or
 * empty, and the second is its exact inverse, true only when text is present. Both return false
 * from ConvertBack.
 */
using Xamarin.Forms;
using System;
using System.Globalization;

namespace CallaLio.UtilityClasses
{
    public class StringToBooleanConverterCareer : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToString maps null to an empty string, so null counts as empty.
            if (string.IsNullOrEmpty(System.Convert.ToString(value)))
            {
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }

        #endregion
    }

    public class StringToBooleanConverterWithDraw : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(System.Convert.ToString(value)))
            {
                return false;
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }

        #endregion
    }
}
