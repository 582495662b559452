using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// A player's action (BLIND, CALL, RAISE, BET, CHECK, FOLD, WIN, ...) as its icon.
    /// </summary>
    public class HandHistoryPlayerAction : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string action = System.Convert.ToString(value);
            return string.IsNullOrEmpty(action) ? null : ImageSource.FromFile("HHAction_" + action.ToLowerInvariant() + ".png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
