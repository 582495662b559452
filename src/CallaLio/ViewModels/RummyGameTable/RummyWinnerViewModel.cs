/*
 * Plain data holders for a finished hand: one object for the hand as a whole, with a list holding
 * one entry per player.
 */
using System.Collections.ObjectModel;

namespace CallaLio.ViewModels.RummyGameTable
{
    public class RummyWinnerViewModel
    {
        public string JokerCard { get; set; }

        public string HandID { get; set; }

        public int CountDownTime { get; set; }

        public string DealerWinInfo { get; set; }

        public bool IsVisibleRejoinPanel { get; set; }

        /// <summary>
        /// Its contents are an ObservableCollection, but this class does not implement
        /// INotifyPropertyChanged, so replacing the whole collection sends no change notice.
        /// </summary>
        public ObservableCollection<PlayerWinningInfo> PlayersWinningList { get; set; }
    }

    public class PlayerWinningInfo
    {
        public string PlayerName { get; set; }

        public int PlayerSitNo { get; set; }

        public string Result { get; set; }

        public bool IsResultlblvisible { get; set; }


        public string Score { get; set; }

        public double Winning { get; set; }

        /// <summary>
        /// Holds CardsGroupViewModel items, while GroupCards holds CardViewModel items.
        /// </summary>
        public ObservableCollection<CardsGroupViewModel> Cards { get; set; }

        public ObservableCollection<CardViewModel> GroupCards { get; set; }
    }
}
