/*
 * Colours a tournament player's name by their chip count.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>A player's name colour by chips: white while in, grey when out.</summary>
    public class EntryWinnerTextColorConverterTournament : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double chips;
            // A failed parse leaves chips at 0. So null, blank or non-numeric text shows grey,
            // just like a player with 0 or fewer chips, while "1500" shows white.
            double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out chips);
            return chips > 0 ? Color.White : Color.FromRgb(173, 175, 174);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
