using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// The parameter-th card (0-based) of a replayer row's WinnerCards as its image.
    /// </summary>
    public class HandVisualizerWinCards : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string[] cards = CardConverter.Cards(value);
            int index = System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
            return index >= 0 && index < cards.Length ? CardConverter.CardImage(cards[index]) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
