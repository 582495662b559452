/*
 * Holds a list item's title, stored through the inherited SetProperty, and a color that starts
 * red.
 */
using CallaLio.Models;
using Xamarin.Forms;

namespace CallaLio.ViewModels.Lobby
{
    public class SimpleItem : ChangePropertyClass
    {
        string title;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        /// <summary>
        /// The private setter means only this class can change the color, and nothing here does.
        /// </summary>
        public Color Color { get; private set; } = Color.Red;
    }
}
