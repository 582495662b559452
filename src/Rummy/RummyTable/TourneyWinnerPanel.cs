using Xamarin.Forms;

namespace CallaLio.Views.Rummy.RummyTable
{
    /// <summary>
    /// The tournament winner's panel over the table.
    /// </summary>
    public class TourneyWinnerPanel : ContentView
    {
        public TourneyWinnerPanel()
        {
            Content = new Frame { BackgroundColor = Color.FromHex("#2B2B2B"), CornerRadius = 10, Content = new Label { TextColor = Color.White } };
        }
    }
}
