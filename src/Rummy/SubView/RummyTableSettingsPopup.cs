/*
 * Shows a title and a Close button, and keeps the table object it was given.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace CallaLio.Views.Rummy.SubView
{
    /// <summary>The rummy table's settings, opened (modal) from the table's menu.</summary>
    public class RummyTableSettingsPopup : PopupPage
    {
        public object TableObject;

        public RummyTableSettingsPopup(object objTable)
        {
            TableObject = objTable;
            var close = new Button { Text = "Close" };
            // This pops the modal stack, so the popup must have been pushed with PushModalAsync
            // rather than through PopupNavigation.
            close.Clicked += (s, e) => Navigation.PopModalAsync();
            Content = new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { new Label { Text = "Table Settings", TextColor = Color.White }, close } };
        }
    }
}
