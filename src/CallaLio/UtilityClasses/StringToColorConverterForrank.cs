/*
 * Colours a winnings amount by its sign for a rank list: green above zero, red below, white at
 * zero.
 */
using CallaLio.Models;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// A winnings amount's colour: green when won, red when lost, white when even.
    /// </summary>
    public class StringToColorConverterForrank : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double amount;
            // A failed parse leaves the amount at 0, so non-numeric text shows white.
            double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out amount);
            // For example "-25" is red, "40" is lime green and "0" is white.
            return amount > 0 ? Color.LimeGreen : amount < 0 ? Color.Red : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
