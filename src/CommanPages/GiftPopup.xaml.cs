/*
 * Popup that shows the title it is given and loads the given link in its web view. The close
 * handler removes the popup from the popup stack and logs any error instead of throwing it.
 */
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CommanPages
{
    /// <summary>
    /// The rewards gift: its title and its web page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GiftPopup : PopupPage
    {
        public GiftPopup(string title, string pageLink)
        {
            InitializeComponent();
            lblGiftTitle.Text = title;
            WV_Gift.Source = new UrlWebViewSource { Url = pageLink };
        }

        async void OnCloseTapped(object sender, EventArgs e)
        {
            try
            {
                // The removal is awaited so that an exception it raises is caught and logged here.
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GiftPopup-OnCloseTapped " + ex.Message);
            }
        }
    }
}
