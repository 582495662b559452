/*
 * Turns a VIP level bound to an image into that level's star picture, or into no image when the
 * level is zero or less; converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// A VIP level to its star image, "vip_star_{level}.png"; none below level 1.
    /// </summary>
    public class VIPStarImgConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value counts as level 0, so it shows no star. Text such as "3" converts to 3,
            // but text that is not a whole number makes Convert.ToInt32 throw.
            int level = System.Convert.ToInt32(value ?? 0);
            return level > 0 ? ImageSource.FromFile("vip_star_" + level + ".png") : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
