/*
 * Shows a web page inside a popup, with the page chosen by a key passed in by the caller. The
 * constructor builds a reusable URL source and a blank HTML placeholder, then starts LoadContent.
 * LoadContent sets the header text, points the URL source at the chosen address, shows the
 * placeholder for one second and then swaps in the live page. A close button pops the top popup.
 * When the page disappears it detaches its content and clears IsPageOpen.
 */
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;

using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileWebView : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Both sources are created once in the constructor and reused, and each load changes only
        /// liveSource.Url.
        /// </summary>
        UrlWebViewSource liveSource;
        HtmlWebViewSource htmlSource;
        public bool IsPageOpen = false;
        public ProfileWebView(string CallFrom)
        {
            InitializeComponent();
            liveSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            htmlSource.Html = "<html><body bgcolor=\"#0A0A0A\"></body></html>";
            // LoadContent is async void and is not awaited, so the constructor returns before the
            // live page is assigned.
            LoadContent(CallFrom);
        }

        public async void LoadContent(string CallFrom)
        {
            try
            {
                if (CallFrom == "PrivacyPolicy")
                {
                    lblHeader.Text = "Privacy Policy";
                    liveSource.Url = ModCommon.BaseURL + "/app/privacy.asp";
                    // Every branch follows the same order: show the blank placeholder, wait one
                    // second, then assign the live URL.
                    this.Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    this.Browser.Source = liveSource;
                }
                else if (CallFrom == "FairGaming")
                {
                    lblHeader.Text = "Fair Gaming";
                    liveSource.Url = ModCommon.BaseURL + "/APP/fair-Gaming.asp";
                    this.Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    this.Browser.Source = liveSource;
                }
                else if (CallFrom == "MyAccount")
                {
                    lblHeader.Text = "My Account";
                    UtilityClasses.Encryption obj = new UtilityClasses.Encryption();
                    string sesstionvale = App.objMainUserViewModel.UserEmail + "|" + App.objMainUserViewModel.Password + "|" + App.objMainUserViewModel.SkinID.ToString() + "|" + 0.ToString() + "|" + ModCommon.GetRandomString();
                    string encession = obj.Encrypt(sesstionvale);
                    liveSource.Url = ModCommon.BaseURL + "/myaccount/setSession2.asp?sid=" + encession;
                    this.Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    this.Browser.Source = liveSource;
                }
                else if (CallFrom == "TermsOfServices")
                {
                    lblHeader.Text = "Terms & Condition";
                    liveSource.Url = ModCommon.BaseURL + "/APP/TERMS.asp";
                    this.Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    this.Browser.Source = liveSource;
                }
                else if (CallFrom == "IOSPrivacyPolicy")
                {
                    lblHeader.Text = "Privacy Policy";
                    liveSource.Url = ModCommon.BaseURL + "/privacy-policy.asp";
                    this.Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    this.Browser.Source = liveSource;
                }
                else
                {
                    // Any key not matched above reaches this branch and is itself used as the URL,
                    // under a fixed header.
                    lblHeader.Text = "Sponser";
                    liveSource.Url = CallFrom;
                    this.Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    this.Browser.Source = liveSource;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the popup stays open showing whichever source was
                // last assigned.
                ModCommon.TraceLog("Error  ProfileWebView LoadContent " + ex.Message.ToString() + ex.StackTrace);
            }

        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Only calls PopAsync when a popup is on the stack, and that call is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as not handled by this page, which leaves the
            // default back handling in place.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Setting Content to null detaches the WebView from the page. IsPageOpen is reset for
            // any code that checks whether the page is showing.
            this.Content = null;
            IsPageOpen = false;
        }
    }
}
