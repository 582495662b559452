using Xamarin.Forms;

namespace CallaLio.Views.GlobalTournaments
{
    public partial class RummyTournamentGameDetails : ContentPage
    {
    }
}
