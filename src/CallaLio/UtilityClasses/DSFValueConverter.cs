using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// A size in design pixels to device units: parameter "H" scales it as a height, anything
    /// else as a width. A GridLength target gets an absolute row or column size.
    /// </summary>
    public class DSFValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            float pixels = System.Convert.ToSingle(value, CultureInfo.InvariantCulture);
            double size = System.Convert.ToString(parameter) == "H" ? App.ConvertHeightPixelsToDp(pixels) : App.ConvertWidthPixelsToDp(pixels);
            if (targetType == typeof(GridLength))
                return new GridLength(size, GridUnitType.Absolute);
            return size;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
