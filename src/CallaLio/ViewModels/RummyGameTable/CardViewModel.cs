/*
 * Bindable state of one hand card. Most setters go through SetProperty so the card control
 * redraws, while Id and IsTimedOutCard are plain properties. CardNumber parses the Title:
 * "facecards1_27.png" splits on "_" and ".png" into "facecards1" and "27", giving 27. A null Title
 * or one of another shape throws.
 */
using CallaLio.Models;
using Xamarin.Forms;

namespace CallaLio.ViewModels.RummyGameTable
{
    /// <summary>
    /// One card of a hand: its image (Title, "{deck}_{n}.png"), its group and how it shows.
    /// </summary>
    public class CardViewModel : ChangePropertyClass
    {
        public int Id { get; set; }

        string _Category;
        public string Category
        {
            get => _Category;
            set => SetProperty(ref _Category, value);
        }

        string _Title;
        public string Title
        {
            get => _Title;
            set => SetProperty(ref _Title, value);
        }

        /// <summary>
        /// Set by RummyCardsViewModel.SetCardsMargin: a right margin of -12 overlaps the next card,
        /// and 10 follows a group's last card.
        /// </summary>
        Thickness _Mar;
        public Thickness Mar
        {
            get => _Mar;
            set => SetProperty(ref _Mar, value);
        }

        public bool IsTimedOutCard { get; set; }

        bool _IsSelectedCard;
        public bool IsSelectedCard
        {
            get => _IsSelectedCard;
            set => SetProperty(ref _IsSelectedCard, value);
        }

        double _SelectedImageOpacity = 1;
        public double SelectedImageOpacity
        {
            get => _SelectedImageOpacity;
            set => SetProperty(ref _SelectedImageOpacity, value);
        }

        /// <summary>
        /// Set from IsWild when a drawn card is added to the hand.
        /// </summary>
        bool _IsVisibleJokerCard;
        public bool IsVisibleJokerCard
        {
            get => _IsVisibleJokerCard;
            set => SetProperty(ref _IsVisibleJokerCard, value);
        }

        /// <summary>The card's number, from its image name.</summary>
        public int CardNumber => int.Parse(Title.Split(new[] { "_", ".png" }, System.StringSplitOptions.RemoveEmptyEntries)[1]);
    }
}
