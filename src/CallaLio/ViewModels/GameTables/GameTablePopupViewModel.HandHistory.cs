/*
 * Holds the header fields of the hand-history popup as four string properties, each set through
 * SetProperty on its own backing field. It contains no logic: other code fills these values, and
 * this class is one part of the partial GameTablePopupViewModel, alongside the hand rankings part.
 */
namespace CallaLio.ViewModels.GameTables
{
    /// <summary>
    /// The hand-history popup's header: the shown hand's number, start, blinds and tournament.
    /// </summary>
    public partial class GameTablePopupViewModel
    {
        private string _HHCurentHandNo, _HHCurentHandStartDate, _HHCurentHandBlinds, _HHTourId;

        public string HHCurentHandNo
        {
            get { return _HHCurentHandNo; }
            set { SetProperty(ref _HHCurentHandNo, value); }
        }

        public string HHCurentHandStartDate
        {
            get { return _HHCurentHandStartDate; }
            set { SetProperty(ref _HHCurentHandStartDate, value); }
        }

        public string HHCurentHandBlinds
        {
            get { return _HHCurentHandBlinds; }
            set { SetProperty(ref _HHCurentHandBlinds, value); }
        }

        public string HHTourId
        {
            get { return _HHTourId; }
            set { SetProperty(ref _HHTourId, value); }
        }
    }
}
