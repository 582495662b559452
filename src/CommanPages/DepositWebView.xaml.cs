using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CommanPages
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepositWebView : PopupPage
    {
        //This contain webview live source
        UrlWebViewSource liveSource;
        //This contain webview Blank source
        HtmlWebViewSource htmlSource;

        public bool IsPageOpen = false;
        /// <summary>
        /// WebUrl is read only when CallFrom is "DepositMoney"; otherwise CallFrom itself is taken
        /// as the address.
        /// </summary>
        public DepositWebView(string CallFrom, string WebUrl = "")
        {
            InitializeComponent();
            // initializing objects
           
            liveSource = new UrlWebViewSource();
            htmlSource= new HtmlWebViewSource();
            htmlSource.Html = "<html>" +
                "<body bgcolor=\"#0A0A0A\">" +
                "</body></html>";

            LoadContent(CallFrom, WebUrl);

        }

        /// <summary>
        /// This will call diff function to load content of webview
        /// </summary>
        public async void LoadContent(string CallFrom,string WebUrl="")

        { 
            try
            {
                if (CallFrom == "DepositMoney")
                {
                    lblHeader.Text = "Deposit";
                    liveSource.Url = WebUrl;
                    Browser.Source = htmlSource;
                    // The one-second pause lets the dark blank page render before the live address
                    // replaces it; liveSource.Url is set first, so the swap loads the given
                    // address.
                    await Task.Delay(1000);
                    Browser.Source = liveSource;

                }
                else
                {
                    lblHeader.Text = "Deposit";
                    liveSource.Url = CallFrom;
                    Browser.Source = liveSource;
                }  
            }
            catch (Exception ex)
            {
                // this will throw control in catch block if any exception occur in the try block
                ModCommon.TraceLog("Error  ProfileWebView LoadContent " + ex.Message.ToString() + ex.StackTrace);
            }
        }
       
        /// <summary>
        /// This will close page
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
         
                // Pops only when a popup is on the stack. PopAsync is not awaited, so this handler
                // returns before the close animation ends.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                // this will throw control in catch block if any exception occur in the try block
                ModCommon.TraceLog("Error  ProfileWebView OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing Content on disappearing drops the page's controls. InitializeComponent runs
            // only in the constructor, so this instance cannot be shown again with content.
            Content = null;
            this.IsPageOpen = false;
        }

    }
}
