/*
 * Shows a contact popup with the app version and tap handlers that open a mail link or social
 * pages through the device's URI handler, plus a close button that pops the top popup. The mail
 * target depends on the play-money flag, and the popup's content is cleared once it disappears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using CallaLio.UtilityClasses;

namespace CallaLio.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ContactPopup()
        {
            InitializeComponent();
            // The label reads "V " followed by the current version string.
            lblVersionNumber.Text = "V " + ModCommon.CurrentVersion;
            // Logs the screen size, density, scale and bar height each time the popup is built.
            ModCommon.TraceLog("Height= " + App.DisplayScreenHeight.ToString() + " Width= " + App.DisplayScreenWidth.ToString() + " Density= " + App.DSF.ToString()
            + " ScaleX= " + App.DisplayScaleX.ToString() + " ScaleY= " + App.DisplayScaleY.ToString() + " BarHeight= " + App.BarHeight.ToString());
            bool isPlayMoney = ModCommon.IsPlayMoneyUser;
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Pops only when a popup is on the stack; the pop is not awaited, so its failures
                // are not caught here.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {

            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs after the base call; a reopened instance of this popup would show no content.
            Content = null;
        }

        private void onTapMail(object sender, EventArgs args)
        {
            try
            {
                Uri uri;
                // Play-money users get one mail address, all others another.
                if (ModCommon.IsPlayMoneyUser)             
                    uri = new Uri("mailto:info@cardgame.example");
                else
                    uri = new Uri("mailto:care@cardgame.example");
                openURL(uri.ToString());

            }
            catch (Exception ex)
            {

            }
        }

        private void onTapFB(object sender, EventArgs args)
        {
            try
            {
                Uri uri = new Uri("https://www.facebook.com/examplecardgame/");
                openURL(uri.ToString());
            }
            catch (Exception ex)
            {

            }
        }

        private void onTapTwitter(object sender, EventArgs args)
        {
            try
            {
                Uri uri = new Uri("https://twitter.com/examplecardgame");
                openURL(uri.ToString());
            }
            catch (Exception ex)
            {

            }
        }

        private void openURL(string url)
        {
            try
            {
                // A URL that fails to parse or open is swallowed, so a tap never throws.
                Device.OpenUri(new System.Uri(url));
            }
            catch (Exception ex)
            {

            }
        }

        protected override bool OnBackButtonPressed()
        {
            // False leaves the back press unhandled, so the popup library's default handling
            // applies.
            return false;
        }
    }
}
