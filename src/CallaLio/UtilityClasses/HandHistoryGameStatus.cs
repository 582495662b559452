/*
 * Turns a hand's street name into its display title for a binding, matching case-insensitively.
 * Converting back is not supported, since ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// A hand's street (PREFLOP, FLOP, TURN, RIVER, SHOWDOWN) as its title.
    /// </summary>
    public class HandHistoryGameStatus : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Upper-casing first lets "flop", "Flop" and "FLOP" all match the same case. A null
            // value arrives here as an empty string.
            switch (System.Convert.ToString(value)?.ToUpperInvariant())
            {
                case "PREFLOP": return "Pre-Flop";
                case "FLOP": return "Flop";
                case "TURN": return "Turn";
                case "RIVER": return "River";
                case "SHOWDOWN": return "Showdown";
                // Any other street text passes through unchanged.
                default: return System.Convert.ToString(value);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
