/*
 * Maps a bound bool to an opacity: true gives full opacity, while false, null or any non-bool
 * value gives 0.5. Converting back is not supported and returns 0.5.
 */
using Xamarin.Forms;
using System;
using System.Globalization;

namespace CallaLio.UtilityClasses
{
    public class ActionButtonOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is bool)
                {
                    bool val = (bool)value;
                    // The int and double branches share the type double, so true is boxed as 1.0,
                    // not as an int.
                    return val ? 1 : 0.5;
                }
                return 0.5;
            }
            catch
            {
                return 0.5;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 0.5;
        }
    }
}
