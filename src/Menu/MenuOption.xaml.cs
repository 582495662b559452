/*
 * Side menu whose tap handlers open a destination and then raise OnMenuClicked with false. Cashier
 * tabs and the Career page are pushed as modal pages, but only when the top of the modal stack is
 * not already that page type. Feedback, settings, account, logout and language screens open
 * through Rg popup navigation instead. Most handlers queue their work with
 * Device.BeginInvokeOnMainThread and send exceptions to ModCommon.TraceLog rather than rethrowing.
 * The invite handler shares a referral link built from the encrypted user email, and the
 * visualizer handler broadcasts a MessagingCenter message.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using CallaLio.UtilityClasses;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Rg.Plugins.Popup.Services;
using CallaLio.Views.Profile;
using CallaLio.LanguageHelpers;
using Plugin.Multilingual;
using Plugin.Share;

namespace CallaLio.Views.Menu
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuOption : ContentView
    {
      
        public MenuOption()
        {
            // Loads the XAML-defined controls whose tap events are wired to the handlers below.
            InitializeComponent();              
           
        }
        void OnDashboardClick(object sender, EventArgs args)
        {
            try
            {
                // The outer try only covers queuing the lambda; code inside runs later on the UI
                // thread, so the inner catch is what handles its errors.
                Device.BeginInvokeOnMainThread(() => {
                   
                    try
                    {
                    // The push is skipped when a CashierHomePage is already on top. If the cashier
                    // is open on another tab, no new page is pushed and the tab does not change,
                    // but the menu is still closed.
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(Cashier.CashierHomePage))
                    {
                        // Set before the new page is created and shown.
                        App.objMainUserViewModel.isBackBtnVisible = true;
                        // Not awaited, so OnMenuClicked below runs while the modal transition is
                        // still in progress.
                        Navigation.PushModalAsync(new Cashier.CashierHomePage("DASHBOARD"));
                    }
                    // Runs whether or not a page was pushed.
                    OnMenuClicked(false);
                    }
                    catch (Exception ex1)
                    {
                        ModCommon.TraceLog("Error MenuOption OnDashboardClick" + ex1.Message.ToString());
                    }

                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MenuOption OnDashboardClick" + ex.Message.ToString());
            }

        }
        
        /// <summary>
        /// Same pattern as the dashboard handler, opening the cashier on its "DEPOSIT" tab.
        /// </summary>
        void OnDepositeClick(object sender, EventArgs args)
        {
            try
            { 
                Device.BeginInvokeOnMainThread(() => {
                try
                {
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(Cashier.CashierHomePage))
                    {
                        App.objMainUserViewModel.isBackBtnVisible = true;
                        Navigation.PushModalAsync(new Cashier.CashierHomePage("DEPOSIT"));
                    }

                        OnMenuClicked(false);
                }
                catch (Exception ex1)
                {
                        ModCommon.TraceLog("Error OnDepositeClick_Tapped " + ex1.Message.ToString());
                    }
                });
        }
        catch (Exception ex)
        {
                ModCommon.TraceLog("Error OnDepositeClick_Tapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Raised with false by the handlers once their action has been started; subscribers
        /// receive that bool only.
        /// </summary>
        public event GlobalMenunDelegate OnMenuClicked;

        /// <summary>
        /// async void event handler, so any exception must be caught here; the try covers both the
        /// encryption and the awaited share.
        /// </summary>
        public async void OnInviteClickClick(object sender, EventArgs args)
        {
            try
            {
                // When sharing is unsupported, nothing happens and OnMenuClicked is not raised, so
                // the menu stays open.
                if (CrossShare.IsSupported)
                {
                    var Encry = new Encryption();
                    // The encrypted email becomes the FID query value of the link, while the
                    // message text carries the plain email as the referral code.
                    string encryptedString = Encry.Encrypt(App.objMainUserViewModel.UserEmail);

                    // Awaited, so the menu event fires only after the share call completes. This
                    // runs on the calling thread without BeginInvokeOnMainThread.
                    await CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage
                    {
                        Title = "CallaLio",
                        Text = App.objMainUserViewModel.UserEmail + " has invited you to join  CallaLio.club Register on CallaLio.com and use Referral code \"" + App.objMainUserViewModel.UserEmail + "\" to claim your bonus.",
                        Url = ModCommon.BaseURL + "/register.asp?FID=" + encryptedString,
                    });
                   OnMenuClicked(false);

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnInviteClickClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Opens the cashier on its "WITHDRAW" tab under the same top-of-stack guard. Unlike
        /// dashboard and deposit, it leaves isBackBtnVisible unchanged.
        /// </summary>
        void OnWithdrawClick(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => {
                    try
                    {
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(Cashier.CashierHomePage))
                    {
                        Navigation.PushModalAsync(new Cashier.CashierHomePage("WITHDRAW"));
                        
                    }
                    OnMenuClicked(false);
                    }
                    catch (Exception ex1)
                    {
                        ModCommon.TraceLog("Error OnWithdrawClick " + ex1.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnDepositeClick_Tapped " + ex.Message.ToString());
            }
        }
           
        /// <summary>
        /// There is no outer try here, and the popup push is not awaited, so the menu event fires
        /// immediately.
        /// </summary>
        void OnFeedBackClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(() => {
                try
                {
                    SendFeedback objSendFeedback = new SendFeedback();
                    PopupNavigation.Instance.PushAsync(objSendFeedback);
                   OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error OnFeedBackClick_Tapped " + ex.Message.ToString());
                }
            });
        }
        void OnSettingsClick(object sender, EventArgs args)
        {
            // The push is awaited, so OnMenuClicked runs only after the settings popup has been
            // pushed; a failed push skips it and is logged.
            Device.BeginInvokeOnMainThread(async () => {
                try
                {
                    await PopupNavigation.Instance.PushAsync(new SettingPopup());
                    OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error OnSettingsClick_Tapped " + ex.Message.ToString());
                }
            });
        }
       
        void OnKYCDocumentClick(object sender, EventArgs args)
        {
            // Routed through PerformAction, which holds the KYC-specific logic.
            PerformAction("KYCDocument");
        }





        void OnMyAccountClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            // The profile web view opens as a popup rather than a modal page, with
                            // "MyAccount" passed to its constructor.
                            var cashierPage = new CommanPages.ProfileWebView("MyAccount");
                            // Not awaited even though the lambda is async, so the menu event runs
                            // right after the push starts.
                            PopupNavigation.Instance.PushAsync(cashierPage);
                       OnMenuClicked(false);
                        }

                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error OnMyAccountClick " + ex.Message.ToString());
                        }
                    });
        }

        void OnLogoutClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
             {
                 try
                 {
                    // Passes "LOGOUT" to the popup. The menu closes only after the popup push
                    // completes.
                    await PopupNavigation.Instance.PushAsync(new SwitchAccountPopup("LOGOUT"));
                     OnMenuClicked(false);
                 }
                 catch (Exception ex)
                 {
                     ModCommon.TraceLog("Error OnLogoutClick " + ex.Message.ToString());
                 }
             }
           );

        }

        void OnStatisticsClick(object sender, EventArgs args)

        {       Device.BeginInvokeOnMainThread(async () =>
                    
                    {
                       try
                    {
                        // The same top-of-stack guard as the cashier handlers, but keyed on the
                        // Career type, so repeated taps do not stack Career pages.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(Career.Career))
                        {
                            App.objMainUserViewModel.isBackBtnVisible = true;
                            // Awaited, so the menu closes after the modal push completes.
                            await Navigation.PushModalAsync(new Career.Career());
                        }
                        OnMenuClicked(false);
                    }
                       catch (Exception ex)
                       {
                            ModCommon.TraceLog("Error OnStatisticsClick " + ex.Message.ToString());
                        }
                   }
                   );
        }

        void OnMultiLangClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () => {
                try
                {
                    // Opens the language picker as a popup, then closes the menu.
                    await PopupNavigation.Instance.PushAsync(new CommanPages.MultiLanguagePopup());
                    OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error OnMultiLangClick " + ex.Message.ToString());
                }
            });
        }
        void OnVisualizerClick(object sender, EventArgs args)
        {
            // Broadcasts with the current App as sender and a one-element string array as the
            // argument; any subscriber registered for this message name on App receives it.
            MessagingCenter.Send((App)Application.Current, "OPENVISUALIZERFILTER", new string[] {"0"});
            // Runs synchronously on the caller's thread, with no try/catch or main-thread
            // dispatch.
            OnMenuClicked(false);
        }

        /// <summary>
        /// Public entry point that can also be called from outside the menu. Only "KYCDocument"
        /// opens a page; any other name just raises OnMenuClicked(false).
        /// </summary>
        public void PerformAction(string ActionName)
        {
            Device.BeginInvokeOnMainThread(() => {
            try
            {
                if (ActionName == "KYCDocument")
                {
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(Cashier.CashierHomePage))
                    {
                        // ActionName is passed through unchanged as the cashier tab identifier,
                        // here "KYCDocument".
                        Navigation.PushModalAsync(new Cashier.CashierHomePage(ActionName));
                    }
                }
                OnMenuClicked(false);
            }
            catch (Exception ex)
            {
                // The action name is logged so that a failure can be traced to the request that
                // caused it.
                ModCommon.TraceLog("Error PerformAction Action= " + ActionName + ex.Message.ToString());
            }
          });
        }
    }
}
