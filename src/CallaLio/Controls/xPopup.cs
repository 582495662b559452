using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace CallaLio.Controls
{
    /// <summary>A popup page showing the given view.</summary>
    public class xPopup : PopupPage
    {
        public xPopup(View content)
        {
            Content = content;
        }
    }
}
