/*
 * Holds the card images that an open table shows on its tab, plus two selection flags. Every
 * setter goes through the inherited SetProperty instead of assigning the field directly.
 */
namespace CallaLio.Models
{
    /// <summary>
    /// The cards an open table shows for its tab: the first card and the highlight.
    /// </summary>
    public class PlayerCards : ChangePropertyClass
    {
        /// <summary>
        /// Starts on the blank card image until the table has a card to show.
        /// </summary>
        string _PlayerCard1 = GameTableCard.BLANKIMAGE;
        public string PlayerCard1
        {
            get => _PlayerCard1;
            set => SetProperty(ref _PlayerCard1, value);
        }

        /// <summary>
        /// Starts on the highlight image rather than blank, so the highlight shows from the start.
        /// </summary>
        string _HighLightCard = GameTableCard.HIGHTLIGHT;
        public string HighLightCard
        {
            get => _HighLightCard;
            set => SetProperty(ref _HighLightCard, value);
        }

        bool _IsSelected;
        public bool IsSelected
        {
            get => _IsSelected;
            set => SetProperty(ref _IsSelected, value);
        }

        bool _IsIndexHighlight;
        public bool IsIndexHighlight
        {
            get => _IsIndexHighlight;
            set => SetProperty(ref _IsIndexHighlight, value);
        }
    }
}
