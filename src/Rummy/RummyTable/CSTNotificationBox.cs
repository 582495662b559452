using Xamarin.Forms;

namespace CallaLio.Views.Rummy.RummyTable
{
    /// <summary>
    /// A notice box over the table.
    /// </summary>
    public class CSTNotificationBox : ContentView
    {
        public CSTNotificationBox()
        {
            Content = new Frame { BackgroundColor = Color.FromHex("#2B2B2B"), CornerRadius = 10, Content = new Label { TextColor = Color.White } };
        }
    }
}
