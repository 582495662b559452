using System;
using System.Globalization;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// A card code ("AS", "TD") as the image of that card in the chosen deck (ModCommon.FaceCardName); no code, no image.
    /// </summary>
    public class CardConverter : IValueConverter
    {
        /// <summary>A rank (2-9, T, J, Q, K, A, or 10) and a suit (S, H, D, C).</summary>
        static readonly System.Text.RegularExpressions.Regex CardCode = new System.Text.RegularExpressions.Regex("^(10|[2-9TJQKA])[SHDC]$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        /// <summary>The codes of a comma-separated card list ("QS,JS,TS"), or none when it holds anything else (a hand's strength).</summary>
        public static string[] Cards(object value)
        {
            string text = System.Convert.ToString(value)?.Trim();
            if (string.IsNullOrEmpty(text))
                return new string[0];
            string[] cards = text.Split(',');
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i] = cards[i].Trim();
                if (!CardCode.IsMatch(cards[i]))
                    return new string[0];
            }
            return cards;
        }

        public static ImageSource CardImage(string code)
        {
            return string.IsNullOrEmpty(code) ? null : ImageSource.FromFile(ModCommon.FaceCardName + "_" + code.ToLowerInvariant() + ".png");
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string[] cards = Cards(value);
            return cards.Length == 1 ? CardImage(cards[0]) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
