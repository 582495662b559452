using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// A player's picture: a web address loads from the web, an avatar name loads the app's image
    /// of that name, and no value shows the default avatar.
    /// </summary>
    public class ProfileImageFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ImageSource source)
                return source;
            string text = value?.ToString();
            if (string.IsNullOrWhiteSpace(text))
                return ImageSource.FromFile("DefaultAvatar");
            if (Uri.TryCreate(text, UriKind.Absolute, out Uri uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
                return ImageSource.FromUri(uri);
            return ImageSource.FromFile(text);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
