/*
 * Answers whether a replayer row's winner cards include the card at the binding's index. This
 * keeps the card's slot visible only when HandVisualizerWinCards has an image for it.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// True when a replayer row's WinnerCards has a parameter-th card (0-based).
    /// </summary>
    public class HandVisualizerWinCardsVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
            // The range test is the same as the image converter's, so both agree. A negative index
            // or too few cards gives false.
            return index >= 0 && index < CardConverter.Cards(value).Length;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
