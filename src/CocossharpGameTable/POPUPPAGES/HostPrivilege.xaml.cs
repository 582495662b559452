/*
 * A host settings popup for a club game table shows on/off image pairs for authorized buy-in, auto
 * open and auto extension, and lets the host open the extend-duration and disband popups. Each
 * toggle's value lives in the shared SettingsImplementationChanges settings. The tap handlers read
 * the current state from which image of a pair has opacity 1. OnAppearing redraws every pair from
 * the shared values, and the tap handlers change both the images and the values. Closing the popup
 * sends the buy-in and auto-extension values in an UpdateClubTable call. Tableid and GameID are
 * only read here, so the caller must set them before the popup is used.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using CallaLio.WebCall;
using System.Threading.Tasks;
using System.Linq;
using CallaLio.UtilityClasses;
using CallaLio.Models;
using CallaLio.ViewModels.Home;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Services;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HostPrivilege : PopupPage
    {
        /// <summary>
        /// These ids go into the UpdateClubTable request and are copied into the
        /// ExtendTableDuration and DisableTablePopup pages.
        /// </summary>
        public long Tableid;
        public long GameID;
        /// <summary>
        /// Raw table object from the caller. Only its IsExlusiveTable member is read.
        /// </summary>
        public dynamic TableInfo;
        /// <summary>
        /// This view model becomes the BindingContext when the page is built with a table.
        /// OnTapDisbandTable searches its Items for the row matching Tableid.
        /// </summary>
        public ClubHomeViewModel vm = new ClubHomeViewModel();
        /// <summary>
        /// Once set to true, this flag is never cleared, and it stops the buy-in tap from turning
        /// the option on.
        /// </summary>
        bool isTableExlusive = false;
        public HostPrivilege()
        {
            InitializeComponent();
        }

        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;

        /// <summary>
        /// The exclusive check runs here so that isTableExlusive is already known before the first
        /// tap.
        /// </summary>
        public HostPrivilege(dynamic table)
        {
            InitializeComponent();

            BindingContext = vm;

            TableInfo = table;
            //check for xclusive table
            CheckTableIsExclusive(TableInfo);
        }
        /// <summary>
        /// Lobby tables skip the check, so isTableExlusive stays false for them. Because
        /// IsExlusiveTable is read through dynamic, the null test comes first and short-circuits,
        /// so the boolean test never runs on a missing value.
        /// </summary>
        public void CheckTableIsExclusive(dynamic table)
        {
            if (!SettingsImplementationChanges.IsLobbyTable)
            {
                if (table.IsExlusiveTable != null && table.IsExlusiveTable)
                {
                    isTableExlusive = true;
                    BtnOffAuthorizedBuyIn.Opacity = 1;
                    BtnOnAuthorizedBuyIn.Opacity = 0;
                }
            }
        }

        /// <summary>
        /// Each pair is drawn with exactly one image at opacity 1, and the tap handlers rely on
        /// this to tell on from off. The auto-extension label shows the time in brackets only while
        /// the option is on. For example, an AutoExtensionTime of 30 gives Auto Extension(30).
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CheckTableIsExclusive(TableInfo);
            //to check for auto extension
            if (SettingsImplementationChanges.IsAutoExtensionON)
            {
                AutoExtensionTImeLbl.Text = "Auto Extension(" + SettingsImplementationChanges.AutoExtensionTime + ")";
                BtnOnAutoExtension.Opacity = 1;
                BtnOffAutoExtension.Opacity = 0;
            }
            else
            {
                AutoExtensionTImeLbl.Text = "Auto Extension";
                BtnOnAutoExtension.Opacity = 0;
                BtnOffAutoExtension.Opacity = 1;
            }
            //to check for auto open
            if (SettingsImplementationChanges.IsAutoOpen)
            {
                BtnOffAutoOpen.Opacity = 0;
                BtnOnAutoOpen.Opacity = 1;
            }
            else
            {
                BtnOffAutoOpen.Opacity = 1;
                BtnOnAutoOpen.Opacity = 0;
            }

            //to check for authorize buy in
            if (SettingsImplementationChanges.IsAuthorizedToBuyInVisible)
            {
                BtnOffAuthorizedBuyIn.Opacity = 0;
                BtnOnAuthorizedBuyIn.Opacity = 1;
            }
            else
            {
                BtnOffAuthorizedBuyIn.Opacity = 1;
                BtnOnAuthorizedBuyIn.Opacity = 0;
            }            
        }

        /// <summary>
        /// The ISAUTHORISED command is raised before the request, so listeners react without
        /// waiting for the server. The filter carries the current shared buy-in and auto-extension
        /// values under the AUTHORISEDBUYIN operation mode. Any exception, including a failed call,
        /// is only written to the trace log.
        /// </summary>
        public async Task SubmitAuthoriseBuyIn()
        {
            try
            {
                //to update for all users
                PopupCommand?.Invoke(new string[] { "ISAUTHORISED" });
                UpdateClubTableFilter updateFilter = new UpdateClubTableFilter()
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    TableId = Tableid,
                    GameID = GameID,
                    IsAuthorisedBuyIn = SettingsImplementationChanges.IsAuthorizedToBuyInVisible,
                    IsAutoExtension = SettingsImplementationChanges.IsAutoExtensionON,
                    OperationMode = "AUTHORISEDBUYIN"
                };

                var json1 = await WebServiceCall.GetDataFromAPI("UpdateClubTable", updateFilter);
                var jsonValue = JsonConvert.DeserializeObject<dynamic>(json1.ToString());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"ERROR AT SubmitAuthoriseBuyIn MESSAGE : {ex.Message} STACK TRACE : {ex.StackTrace}");
            }
        }

        #region click events
        /// <summary>
        /// SubmitAuthoriseBuyIn is started but not awaited, so the popup closes while the request
        /// may still be running, and errors stay inside that method. OnDisappearing raises
        /// PopupClose a second time when the page is removed.
        /// </summary>
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            SubmitAuthoriseBuyIn();
            PopupClose?.Invoke();
            PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// On an exclusive table, the tap only resets the images and shows a message; the shared
        /// value and the listeners are left untouched. Otherwise the visible image decides the new
        /// value, flipping on to off or off to on. The result is then broadcast under the
        /// IsAuthorizedToBuyInVisible key, even when neither image had opacity 1 and nothing
        /// changed.
        /// </summary>
        void OnBtnOnAuthorizedBuyIn(object sender, EventArgs args)
        {
            if (isTableExlusive)
            {
                BtnOffAuthorizedBuyIn.Opacity = 1;
                BtnOnAuthorizedBuyIn.Opacity = 0;
                //show toast to user that option is not allowed for exlusive tables
                CustomToast.ShortMessage("Authorized to Buy in option is not applicable for Exclusive Tables");
            }
            else
            {
                if (BtnOnAuthorizedBuyIn.Opacity == 1)
                {
                    BtnOffAuthorizedBuyIn.Opacity = 1;
                    BtnOnAuthorizedBuyIn.Opacity = 0;
                    SettingsImplementationChanges.IsAuthorizedToBuyInVisible = false;
                }
                else if (BtnOffAuthorizedBuyIn.Opacity == 1)
                {
                    BtnOffAuthorizedBuyIn.Opacity = 0;
                    BtnOnAuthorizedBuyIn.Opacity = 1;
                    SettingsImplementationChanges.IsAuthorizedToBuyInVisible = true;
                }

                //update isAuthorizedBuyButton
                MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "IsAuthorizedToBuyInVisible", SettingsImplementationChanges.IsAuthorizedToBuyInVisible);
            }
        }

        void OnBtnOnAutoOpen(object sender, EventArgs args)
        {
            // While IsAutoOpen is true, the toggle body follows the images. When the value is
            // false, a tap turns it on.
            if (SettingsImplementationChanges.IsAutoOpen)
            {
                // Only this branch can switch auto open off. The new value is kept locally and is
                // not part of any request sent from this page.
                if (BtnOnAutoOpen.Opacity == 1)
                {
                    BtnOffAutoOpen.Opacity = 1;
                    BtnOnAutoOpen.Opacity = 0;
                    SettingsImplementationChanges.IsAutoOpen = false;
                }
                else if (BtnOffAutoOpen.Opacity == 1)
                {
                    BtnOffAutoOpen.Opacity = 0;
                    BtnOnAutoOpen.Opacity = 1;
                    SettingsImplementationChanges.IsAutoOpen = true;
                }
            }
            else
            {
                BtnOffAutoOpen.Opacity = 0;
                BtnOnAutoOpen.Opacity = 1;
                SettingsImplementationChanges.IsAutoOpen = true;
            }
        }

        void OnBtnOnAutoExtension(object sender, EventArgs args)
        {
            // This works the same way as auto open: a tap turns IsAutoExtensionON on when it is
            // false. The label text is refreshed only when OnAppearing runs.
            if (SettingsImplementationChanges.IsAutoExtensionON)
            {
                // Only this branch can switch auto extension off. The value reaches the server
                // with the SubmitAuthoriseBuyIn call made when the popup closes.
                if (BtnOnAutoExtension.Opacity == 1)
                {
                    BtnOffAutoExtension.Opacity = 1;
                    BtnOnAutoExtension.Opacity = 0;
                    SettingsImplementationChanges.IsAutoExtensionON = false;
                }
                else if (BtnOffAutoExtension.Opacity == 1)
                {
                    BtnOffAutoExtension.Opacity = 0;
                    BtnOnAutoExtension.Opacity = 1;
                    SettingsImplementationChanges.IsAutoExtensionON = true;
                }
            }
            else
            {
                BtnOffAutoExtension.Opacity = 0;
                BtnOnAutoExtension.Opacity = 1;
                SettingsImplementationChanges.IsAutoExtensionON = true;
            }
        }

        /// <summary>
        /// The extend-duration popup opens unless one is already on top of the popup stack, so
        /// repeated taps do not stack copies. In landscape (Width greater than Height) it gets
        /// fixed side padding and a negative bottom padding and opts out of system padding; in
        /// portrait it keeps its defaults. The push is not awaited.
        /// </summary>
        void OnTapExtendTableDuration(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count == 0 || PopupNavigation.Instance.PopupStack.Last().GetType() != typeof(ExtendTableDuration))
            {
                ExtendTableDuration popup;
                if (Width > Height)
                {
                    popup = new ExtendTableDuration()
                    {
                        GameID = GameID,
                        Tableid = Tableid,
                        Padding= new Thickness(App.ConvertHeightPixelsToDp(550), App.ConvertWidthPixelsToDp(0) ,App.ConvertHeightPixelsToDp(550) ,App.ConvertWidthPixelsToDp(20) *-1) ,
                        HasSystemPadding=false,
                        SystemPaddingSides=Rg.Plugins.Popup.Enums.PaddingSide.All
                    };
                }
                else
                {
                    popup = new ExtendTableDuration()
                    {
                        GameID = GameID,
                        Tableid = Tableid
                    };
                }
                PopupNavigation.Instance.PushAsync(popup);

            }
        }
        /// <summary>
        /// Only rows whose tableid equals Tableid as text are considered. The disband popup opens
        /// when such a row shows zero or one player on a table of 2 to 9 seats, or has no player
        /// text. For example, 1/6 opens it, while 2/6 or 0/10 shows the cannot-disband message.
        /// Exceptions are swallowed, and nothing happens when Items is null or no row matches.
        /// </summary>
        public async void OnTapDisbandTable(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count == 0 || PopupNavigation.Instance.PopupStack.Last().GetType() != typeof(DisableTablePopup))
                {
                    if (vm.Items != null)
                    {
                        foreach (var data in vm.Items)
                        {
                            if (data.tableid == Tableid.ToString() && data.tableid != "" && data.tableid != null)
                            {
                                if (
                                data.ShowActivePlayers == "1/9" ||
                                data.ShowActivePlayers == "0/9" ||
                                data.ShowActivePlayers == "0/8" ||
                                data.ShowActivePlayers == "1/8" ||
                                data.ShowActivePlayers == "0/7" ||
                                data.ShowActivePlayers == "1/7" ||
                                data.ShowActivePlayers == "0/6" ||
                                data.ShowActivePlayers == "1/6" ||
                                data.ShowActivePlayers == "0/5" ||
                                data.ShowActivePlayers == "1/5" ||
                                data.ShowActivePlayers == "0/4" ||
                                data.ShowActivePlayers == "1/4" ||
                                data.ShowActivePlayers == "0/2" ||
                                data.ShowActivePlayers == "1/2" ||
                                data.ShowActivePlayers == "0/3" ||
                                data.ShowActivePlayers == "1/3" ||
                                data.ShowActivePlayers == null)
                                {
                                    DisableTablePopup popup;
                                    // The disband popup uses the same landscape padding rule as
                                    // the extend-duration popup.
                                    if (this.Width > this.Height)
                                    {
                                        popup = new DisableTablePopup()
                                        {
                                            GameID = GameID,
                                            Tableid = Tableid,
                                            Padding = new Thickness(App.ConvertHeightPixelsToDp(550), App.ConvertWidthPixelsToDp(0), App.ConvertHeightPixelsToDp(550), App.ConvertWidthPixelsToDp(20) * -1),
                                            HasSystemPadding = false,
                                            SystemPaddingSides = Rg.Plugins.Popup.Enums.PaddingSide.All
                                        };
                                    }
                                    else
                                    {
                                        popup = new DisableTablePopup()
                                        {
                                            GameID = GameID,
                                            Tableid = Tableid
                                        };
                                    }
                                    await PopupNavigation.Instance.PushAsync(popup);
                                }
                                else
                                {
                                    CustomToast.LongMessage("Cannot disband with 2 + remaining");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Raising PopupClose here covers every removal of the page, not only the close button.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            PopupClose?.Invoke();
        }

        #region dispose
        // Track whether Dispose has been called. 
        private bool disposed = false;

        // Create a SafeHandle, instead of using IntPtr.
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        /// <summary>
        /// SuppressFinalize keeps the finalizer from running after an explicit call.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing. The handle wraps a zero pointer it
        /// does not own, so disposing it releases no native resource.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                if (disposing)
                {
                    handle.Dispose();

                }

                // Note disposing has been done.
                disposed = true;

            }
        }

        /// <summary>
        /// The finalizer only runs when Dispose was never called explicitly, because the explicit
        /// path suppresses finalization.
        /// </summary>
        ~HostPrivilege()
        {
            Dispose();
        }
        #endregion
    }
}
