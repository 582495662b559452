/*
 * Shows a centred "Extend Table Duration" heading above a Close button on a popup page, with
 * GameID and Tableid as public fields for whoever opens it to fill in.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>A host's "extend the table's time" popup, opened from HostPrivilege.</summary>
    public class ExtendTableDuration : PopupPage
    {
        public long GameID;
        public long Tableid;

        public ExtendTableDuration()
        {
            var close = new Button { Text = "Close" };
            // The Close handler removes this same page instance from the popup stack and does not
            // await the returned task.
            close.Clicked += (s, e) => PopupNavigation.Instance.RemovePageAsync(this);
            Content = new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { new Label { Text = "Extend Table Duration", TextColor = Color.White }, close } };
        }
    }
}
