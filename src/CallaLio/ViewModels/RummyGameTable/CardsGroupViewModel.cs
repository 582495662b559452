using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CallaLio.ViewModels.RummyGameTable
{
    /// <summary>
    /// One group of cards of a hand, named by its Category.
    /// </summary>
    public class CardsGroupViewModel : ObservableCollection<CardViewModel>
    {
        public string Category { get; set; }

        public CardsGroupViewModel()
        {
        }

        public CardsGroupViewModel(string key, IEnumerable<CardViewModel> cards) : base(cards)
        {
            Category = key;
        }

        /// <summary>Replaces the group's cards.</summary>
        public List<CardViewModel> Data
        {
            get => new List<CardViewModel>(this);
            set
            {
                Clear();
                foreach (var card in value)
                    Add(card);
            }
        }
    }
}
