/*
 * Turns a player's seat position text into the badge image file of that position, for a one-way
 * binding.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// A player's seat position (SB, BB, D, ...) as its badge image.
    /// </summary>
    public class HandHistoryPlayerPosition : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string position = System.Convert.ToString(value);
            // The position is lower-cased into the file name, so "SB" loads "HHPosition_sb.png". A
            // null or empty position gives no image.
            return string.IsNullOrEmpty(position) ? null : ImageSource.FromFile("HHPosition_" + position.ToLowerInvariant() + ".png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
