using CallaLio.Models;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// A player name's colour: gold for the logged-in player's own name, white for the others.
    /// </summary>
    public class ConvertUserNameColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string name = System.Convert.ToString(value);
            return !string.IsNullOrEmpty(name) && string.Equals(name, App.objMainUserViewModel?.UserEmail, StringComparison.OrdinalIgnoreCase) ? Color.Gold : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
