/*
 * Picks a poker tournament's status button image by building a file name from the status text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>A poker tournament's status as its status button image.</summary>
    public class TournamentsStatusConverterTournament : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string status = System.Convert.ToString(value) ?? "";
            // Spaces and dots are removed, so "Reg. Open" loads "Tourney_RegOpen". A null status
            // leaves only "Tourney_".
            return ImageSource.FromFile("Tourney_" + status.Replace(" ", "").Replace(".", ""));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
