/*
 * Shows the players waiting for authorization to buy in at one table and lets the host accept or
 * reject each one. When the page appears it fetches the list for TableID from the web service and
 * binds it to the list view. Tapping a row's accept or reject image sends that player's UserId
 * with a true or false Flag to the same status endpoint. A reply of "1" closes the popup, then
 * raises PopupCommand with a command string and the player's nickname. Any other reply shows a
 * toast.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using CallaLio.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutorizedBuyInPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Must be set before the page appears, because both the list request and the status
        /// requests send it as TableId.
        /// </summary>
        public string TableID;
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        public AutorizedBuyInPopup()
        {
            InitializeComponent();

            // In rummy mode the header row gets a proportional height of 10 star instead of its
            // markup value.
            if (App.objMainUserViewModel.IsRummyActive)
            {
                HeaderHeight.Height = new GridLength(10, GridUnitType.Star);
            }
           
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reloads the list on every appearance, so reopening the popup shows current requests.
            BindAurizationBuyinList();
        }

        /// <summary>
        /// Returns null when the call, the ToString on its response or the deserialization throws,
        /// so callers must accept a null list.
        /// </summary>
        public async Task<List<AuthorisedPlayerListDetails>> ShowAuthorizedList()
        {
            try
            {
                AuthorisedFilter filter = new AuthorisedFilter { TableId = TableID };
                var response = await WebServiceCall.GetDataFromAPI("GetAuthorisedPlayerList", filter);
                return JsonConvert.DeserializeObject<List<AuthorisedPlayerListDetails>>(response.ToString());

            }
            catch (Exception e)
            {
                ModCommon.TraceLog("ERROR AT ShowAuthorizedList " + string.Format("MESSAGE : {0} STACK TRACE : {1}", e.Message, e.StackTrace));
                return null;
            }
        }

        public async void BindAurizationBuyinList()
        {
            try
            {
                List<AuthorisedPlayerListDetails> d = await ShowAuthorizedList();
                // A failed fetch sets ItemsSource to null rather than leaving the earlier rows in
                // place.
                AuthorizedBuyIn.ItemsSource = d;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Tournament-LoadData " + e.Message.ToString());
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            PopupClose?.Invoke();
            PopupNavigation.Instance.PopAsync();
        }

        async void AuthorizedBuyIn_ItemTappedAccept(object sender, EventArgs args)
        {
            try
            {
                // The sender must be the tapped row's Image, whose BindingContext is the player
                // item. Any other sender makes the cast throw, and the catch below only logs it.
                Image image = (Image)sender;
                AuthorisedPlayerListDetails playerDetails = (AuthorisedPlayerListDetails)image.BindingContext;
                // A null reply from a failed call is not equal to "1", so it falls through to the
                // failure toast.
                if (await AcceptAuthorizeBuyInRequest(playerDetails.UserId) == "1")
                {
                    PopupClose?.Invoke();
                    await PopupNavigation.Instance.PopAsync();
                    // Listeners get the command and nickname only after the popup has been
                    // removed.
                    PopupCommand?.Invoke("ISHOSTACCEPT", playerDetails.NickName);
                }
                else
                {
                    CustomToast.ShortMessage("Failed to accept Authorized to Buy-in request");
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error  ShowEmojiPopup Handle_EmojiItemTapped " + e.Message.ToString() + e.StackTrace);
            }
        }

        public async Task<string> AcceptAuthorizeBuyInRequest(string userId)
        {
            try
            {
                AuthorisedFilter filter = new AuthorisedFilter { TableId = TableID, UserID = userId, Flag = true };
                var response = await WebServiceCall.GetDataFromAPI("AuthorisedBuyinPlayersStatus", filter);
                // The parsed token's text is compared with "1" by callers, so a JSON string "1"
                // and a number 1 both count as success.
                return JsonConvert.DeserializeObject(response.ToString()).ToString();

            }
            catch (Exception e)
            {
                ModCommon.TraceLog("ERROR AT ShowAuthorizedList " + string.Format("MESSAGE : {0} STACK TRACE : {1}", e.Message, e.StackTrace));
                return null;
            }
        }

        async void AuthorizedBuyIn_ItemTappedReject(object sender, EventArgs args)
        {
            try
            {
                Image image = (Image)sender;
                AuthorisedPlayerListDetails playerDetails = (AuthorisedPlayerListDetails)image.BindingContext;

                // Mirrors the accept path but sends Flag false and reports "ISHOSTREJECT".
                if (await RejectAuthorizeBuyInRequest(playerDetails.UserId) == "1")
                {
                    PopupClose?.Invoke();
                    await PopupNavigation.Instance.PopAsync();
                    PopupCommand?.Invoke("ISHOSTREJECT", playerDetails.NickName);
                }
                else
                {
                    CustomToast.ShortMessage("Failed to reject Authorized to Buy-in request");
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error  ShowEmojiPopup Handle_EmojiItemTapped " + e.Message.ToString() + e.StackTrace);
            }
        }

        public async Task<string> RejectAuthorizeBuyInRequest(string userId)
        {
            try
            {
                // Same endpoint as accepting; only Flag false tells the server this is a
                // rejection.
                AuthorisedFilter filter = new AuthorisedFilter { TableId = TableID, UserID = userId, Flag = false };
                var response = await WebServiceCall.GetDataFromAPI("AuthorisedBuyinPlayersStatus", filter);
                return JsonConvert.DeserializeObject(response.ToString()).ToString();

            }
            catch (Exception e)
            {
                ModCommon.TraceLog("ERROR AT RejectAuthorizeBuyInRequest " + string.Format("MESSAGE : {0} STACK TRACE : {1}", e.Message, e.StackTrace));
                return null;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Raising PopupClose here notifies listeners on any dismissal, not only through the
            // close button.
            PopupClose?.Invoke();
        }
    }
}
