using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using CallaLio.LanguageHelpers;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using CallaLio.Views.CommanPages;
using CallaLio.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelWithdrawRequest : PopupPage
    {
        /// <summary>
        /// Backing store for IsInProcess. It is registered under the name "IsInProcess" with a
        /// default of false and two-way binding, so XAML bound to this page can follow the flag
        /// while a cancel call runs.
        /// </summary>
        public static readonly BindableProperty TableDefaultBackgroundProperty = BindableProperty.Create("IsInProcess", typeof(Boolean), typeof(CancelWithdrawRequest), false, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The row the user tapped. OnCancelRequest sets it, and OnConfirmCancel reads it later, so
        /// it must not change between those two calls.
        /// </summary>
        PendingTransList ObjPendingTransList;

        public bool IsPageOpen;

        /// <summary>
        /// Raised only after the server returns a non-null result, so the subscriber can reload its
        /// withdraw list.
        /// </summary>
        public event RefreshWithdrawTabDelegate RefreshWithdrawTab;

        /// <summary>
        /// Kept across taps so a second tap can check whether this confirmation page is still open.
        /// </summary>
        ConfirmationPage ObjConfirmationPage;

        public CancelWithdrawRequest(PlayerPendingTransactions ObjPendingWithdrawTrans)
        {
            // Setting the binding context before InitializeComponent lets the XAML bindings
            // resolve against this page from the start.
            BindingContext = this;
            InitializeComponent();
            // Each row in the list gets one pending transaction as its binding context, and
            // OnCancelRequest depends on that.
            PendingTransList.ItemsSource = ObjPendingWithdrawTrans.ObjPendingTransactions;
        }

        void OnBtnClosePopup(object sender, EventArgs args) => ClosePopup();
        private void OnCancelRequest(object sender, EventArgs e)
        {
            try
            {
                // Cleared first so that a failed cast leaves no stale row from an earlier tap.
                ObjPendingTransList = null;
                // The sender must be an Image whose binding context is a list row. Any other
                // sender throws, and the exception is only logged.
                var imgButton = (Image)sender;
                ObjPendingTransList = (PendingTransList)imgButton.BindingContext;

                if (ObjPendingTransList != null)
                {
                    ShowConfirmationoPopup();
                }

            }
            catch (Exception es)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest OnCancelRequest " + es.Message.ToString() + es.StackTrace);
            }
        }

        public async void ShowConfirmationoPopup()
        {
            try
            {
                // Returns early while the previous confirmation page still reports itself open, so
                // repeated taps push only one popup.
                if (ObjConfirmationPage != null)
                {
                    if (ObjConfirmationPage.IsPageOpen)
                    {
                        return;
                    }
                }

                ObjConfirmationPage = new ConfirmationPage();
                ObjConfirmationPage.IsPageOpen = true;

                // OnConfirmCancel runs when the confirmation page raises PopupClose, so the cancel
                // request is sent from that event.
                ObjConfirmationPage.PopupClose += OnConfirmCancel;

                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjConfirmationPage, true);
            }
            catch (Exception es)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest ShowConfirmationoPopup " + es.Message.ToString() + es.StackTrace);
            }
        }

        public async void OnConfirmCancel()
        {
            try
            {
                // The flag is set for the length of the web call. It is reset on both the normal
                // path and the catch path, so an exception does not leave the page marked busy.
                IsInProcess = true;

                CancelPendingRequestFilter ObjCancelPendingRequest = new CancelPendingRequestFilter()
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    RequestId = ObjPendingTransList.RequestId,
                    TransactionId = ObjPendingTransList.TransId,
                    NickName = App.objMainUserViewModel.UserEmail,
                    IPAddress = ModCommon.MyIPAddress
                };

                // Sends the skin id, request id, transaction id, the user email as NickName, and
                // the device IP address to the CancelPendingRequest endpoint.
                string JsonResult = await WebServiceCall.GetDataFromAPI("CancelPendingRequest", ObjCancelPendingRequest);
                dynamic Result = JsonConvert.DeserializeObject<dynamic>(JsonResult);

                // Any non-null parsed response counts as success, and its content is not examined.
                if (Result != null)
                {
                    CustomToast.ShortMessage("Withdrawal Request cancelled.");
                    RefreshWithdrawTab?.Invoke();
                    ClosePopup();
                }
                else
                {
                    CustomToast.ShortMessage("Something went wrong, Please try again!!");
                }

                IsInProcess = false;
            }
            catch (Exception es)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest OnConfirmCancel " + es.Message.ToString() + es.StackTrace);
                IsInProcess = false;
                CustomToast.ShortMessage("Something went wrong, Please try again!!");
            }

        }

        public void ClosePopup()
        {
            try
            {
                // The page is removed only if it is still on the popup stack, so a close after the
                // page is already gone does nothing.
                bool exist = PopupNavigation.Instance.PopupStack.Contains(this);

                if (exist)
                {
                    PopupNavigation.Instance.RemovePageAsync(this, true);
                }
                else
                {
                    return;
                }
            }
            catch (Exception es)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest ClosePopup " + es.Message.ToString());
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared whenever the popup leaves the screen, whichever path closed it.
            IsPageOpen = false;
        }


        public bool IsInProcess
        {
            set { SetValue(TableDefaultBackgroundProperty, value); }
            get
            {
                return (Boolean)GetValue(TableDefaultBackgroundProperty);
            }
        }
    }
}
