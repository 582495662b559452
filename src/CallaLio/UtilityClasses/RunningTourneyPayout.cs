/*
 * Shows a running tournament's payout once the player's chips reach zero. It is the counterpart of
 * RunningTourneyChips.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>The payout shows once a player is out of chips (Chips = 0).</summary>
    public class RunningTourneyPayout : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double chips;
            double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out chips);
            // Unreadable or null text parses to 0, so the payout shows. A negative count makes
            // this and RunningTourneyChips both false.
            return chips == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
