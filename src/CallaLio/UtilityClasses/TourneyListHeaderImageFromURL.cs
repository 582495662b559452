/*
 * Loads a tournament's header image, from the web when the value is an address or else from an app
 * file of that name.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>A tournament's header image: a web address or an image file name.</summary>
    public class TourneyListHeaderImageFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string url = System.Convert.ToString(value);
            // A null or blank value gives no image.
            if (string.IsNullOrWhiteSpace(url))
                return null;
            // The "http" prefix test also catches "https". The text is then read as an absolute
            // address, while anything else is treated as a file name.
            return url.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? ImageSource.FromUri(new Uri(url)) : ImageSource.FromFile(url);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
