using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// A career session's balance colour: green when the player won or broke even, red when lost.
    /// </summary>
    public class CareerChipsColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double balance = System.Convert.ToDouble(value ?? 0, CultureInfo.InvariantCulture);
            return balance >= 0 ? Color.FromHex("#32CD32") : Color.FromHex("#FF3B30");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
