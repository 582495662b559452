/*
 * Holds the app's theme orange as one shared colour, read once from its hex code.
 */
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    public static class UtilityMethods
    {
        public static Color ColorThemeOrange = Color.FromHex("#F47B20");
    }
}
