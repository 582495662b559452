/*
 * Maps a poker game id to the image file of its game-type icon.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>A poker game id to its game-type icon, "GameTypeIcon_{GameID}".</summary>
    public class GameIDToGameTypeIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The id is appended as its invariant-culture text with no extension added, so id 3
            // looks up a file named exactly "GameTypeIcon_3".
            return ImageSource.FromFile("GameTypeIcon_" + System.Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
