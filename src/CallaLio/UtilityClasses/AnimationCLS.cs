using System.Threading.Tasks;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// Screen-scaled sizes, shared images and animations of the app's pages.
    /// </summary>
    public static class AnimationCLS
    {
        public static ImageSource HomeLobbyBG = ImageSource.FromFile("HomeLobbyBG.png");
        public static ImageSource Icon_PopupBackground = ImageSource.FromFile("popup_background.png");
        public static ImageSource Icon_PopupHeader = ImageSource.FromFile("popup_header.png");
        public static ImageSource Icon_PopupFooter = ImageSource.FromFile("popup_footer.png");
        public static ImageSource Icon_PopupPageClose = ImageSource.FromFile("popup_close.png");
        public static ImageSource IconCircle_PopupPageClose = ImageSource.FromFile("popup_close_circle.png");
        public static GridLength PopupHederHeight = new GridLength(App.ConvertHeightPixelsToDp(120f));
        public static double PopupClosebtnWidth = App.ConvertWidthPixelsToDp(90f);
        public static double PopupClosebtnHeight = App.ConvertHeightPixelsToDp(90f);
        public static double BtnBlankWidth = App.ConvertWidthPixelsToDp(300f);
        public static double BtnBlankHeight = App.ConvertHeightPixelsToDp(110f);
        public static GridLength CashierHeaderRowHeight = new GridLength(App.ConvertHeightPixelsToDp(100f));
        public static GridLength DHistoryListRowHeight = new GridLength(App.ConvertHeightPixelsToDp(130f));
        public static double DashDateBGWidth = App.ConvertWidthPixelsToDp(200f);
        public static double DashDateBGHeight = App.ConvertHeightPixelsToDp(100f);

        /// <summary>A tapped view shrinks a little and comes back, as a press.</summary>
        public static async Task AnimationDoubleClickForTapGesture(View view)
        {
            if (view == null)
                return;
            view.Scale = 0.9;
            await Task.Delay(100);
            view.Scale = 1;
        }
    }
}
