using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// The sideways offset of hand card n (the parameter, 1-7) in a fanned hand: each card half a card right of the one before.
    /// </summary>
    public class HandHistoryCardPOSX : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int card = System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
            return (card - 1) * AnimationCLS.CardWidth / 2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
