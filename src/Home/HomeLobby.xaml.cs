/*
 * Runs the home lobby page. The constructor binds a lobby view model and subscribes to the
 * "LoadValuesAfterLogin" message, which loads the banners and hooks admin messages; for users who
 * are not play-money users it also fetches reward details and shows a notifications popup. The
 * cashier, bell and gift taps share one busy flag, so a tap is ignored while another of those
 * handlers is still awaiting its navigation. The game buttons play a short press animation, set
 * mode flags on the shared user view model and static settings, and then send a MessagingCenter
 * message for whatever listens to switch pages. The reward title, link and version that
 * GetRewardsDetails stores are the values OnGiftTap later uses.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.CommanPages;
using CallaLio.Views.GlobalTournaments;
using CallaLio.ViewModels.Lobby;
using Rg.Plugins.Popup.Services;
using Microsoft.Win32.SafeHandles;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// The page's binding context, and also the source of reward details for GetRewardsDetails.
        /// </summary>
        GameLobbyViewModel vm = new GameLobbyViewModel();
        MTTTables MTTListObj;
        /// <summary>
        /// Shared by the cashier, bell and gift handlers: it is set before their await and cleared
        /// after it, so a second tap during that window falls through with no effect.
        /// </summary>
        bool IsClicked = false;
        /// <summary>
        /// Stays 0 until GetRewardsDetails reads a version, and is copied into GiftVersionCode when
        /// the gift popup push completes.
        /// </summary>
        int RewardsVersion = 0;
        RewardDetails ObjRewardsData;
        Animation RequestAnimation = new Animation();
        /// <summary>
        /// The default link and title that the gift popup uses until GetRewardsDetails replaces
        /// them with non-null server data.
        /// </summary>
        string RewardsURL = ModCommon.BaseURL + "/app/rewards.asp";
        string RewardsTitle = "Rewards";
        /// <summary>
        /// These sources are created once and reused: SetLeaderBoardPage changes only their Url on
        /// each login message.
        /// </summary>
        UrlWebViewSource TopBannerSource = new UrlWebViewSource();
        UrlWebViewSource BottomBannerSource = new UrlWebViewSource();
        /// <summary>
        /// A blank page that the top banner shows before a URL source is assigned.
        /// </summary>
        HtmlWebViewSource htmlSource = new HtmlWebViewSource();

        public HomeLobby()
        {
            // The markup has an empty body with zero margin and padding on a dark background, so
            // the banner area is plain rather than white while nothing is loaded.
            htmlSource.Html = @"
                <!DOCTYPE html>
                <html>
                    <head>
                        <style>
                            body {
                                         margin:0;padding:0;font-size:20; text-align:justify;
                                         background-color: #0A0A0A;
                            }
                        </style>
                    </head>
                    <body>
                    </body>
                </html>";

            // The binding context is set before InitializeComponent, so bindings declared in the
            // XAML resolve against vm as soon as they are created.
            BindingContext = vm;
            InitializeComponent();
            ForceLayout();

            // The message is sent with the current App as sender, and the handler runs again each
            // time it is received. An exception in any step is logged, and the later steps are
            // skipped.
            MessagingCenter.Subscribe<App>((App)Application.Current, "LoadValuesAfterLogin", (sender) =>
            {
                try
                {
                    SetLeaderBoardPage();
                    // Play-money users get banners only, with no reward fetch and no notifications
                    // popup.
                    if (!ModCommon.IsPlayMoneyUser)
                    {
                        GetRewardsDetails();
                        ShowNotifications();
                    }
                    if (App.objMainUserViewModel != null)
                    {
                        // The handler is removed before it is added, so repeated login messages
                        // keep a single handler and one admin message shows one toast.
                        App.objMainUserViewModel.DisplayAdminMessages -= DisplayAdminMSG;
                        App.objMainUserViewModel.DisplayAdminMessages += DisplayAdminMSG;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomePage MessagingCenter LoadValuesAfterLogin " + ex.Message);
                }
            });
        }
        /// <summary>
        /// Queues the popup push on the main thread, because popup navigation touches the UI. A
        /// push failure is logged inside the queued action.
        /// </summary>
        void ShowNotifications()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var popuppage = new NotificationBaners();
                    await PopupNavigation.Instance.PushAsync(popuppage);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomePage-ShowNotifications " + ex.Message);
                }

            });
        }

        /// <summary>
        /// Clears the tourney and Sit-n-Go flags that the poker tourney and Sit-n-Go buttons set.
        /// If the user view model is null, the exception is logged and base.OnAppearing is not
        /// reached.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {

                App.objMainUserViewModel.IsTourney = false;
                App.objMainUserViewModel.IsSitNGO = false;
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage-OnAppearing " + ex.Message);
            }
        }
        //**********************
        //EVENT HANDLERS
        //**********************
        public async void SetLeaderBoardPage()
        {
            try
            {
                Encryption objEncObj = new Encryption();
                // Builds a "name=<email>&id=<skin id>" string and passes it to Encrypt. The SkinID
                // is turned into text with ToString.
                var data = "name=" + App.objMainUserViewModel.UserEmail + "&id=" + App.objMainUserViewModel.SkinID.ToString();
                objEncObj.Encrypt(data);

                 // The blank HTML is assigned first, and both branches below then replace it with
                 // the URL source.
                 CV_TopAdvertiseBanner.Source = htmlSource;

                // For play-money users, both sources point to the same iOS top-banner page. For
                // other users, they point to separate Android top and bottom pages. Either way,
                // only the top banner view gets a source here.
                if (ModCommon.IsPlayMoneyUser)
                {
                    TopBannerSource.Url = ModCommon.BaseURL + "/APP/mobile/topbanner-ios.asp";
                    BottomBannerSource.Url = ModCommon.BaseURL + "/APP/mobile/topbanner-ios.asp";
                    CV_TopAdvertiseBanner.Source = TopBannerSource;
                }
                else
                {
                    TopBannerSource.Url = ModCommon.BaseURL + "/APP/mobile/topbanner-android.asp";
                    BottomBannerSource.Url = ModCommon.BaseURL + "/APP/mobile/bottombanner-android.asp";
                    CV_TopAdvertiseBanner.Source = TopBannerSource;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage SetLeaderBoardPage " + ex.Message);
            }
        }

        async void OnOpenCashierTapped(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    // Opens the cashier in "DEPOSIT" mode unless a cashier page is already the
                    // topmost modal page, so repeated taps do not stack cashier pages.
                    if (this.Navigation.ModalStack.Count == 0
                        || (this.Navigation.ModalStack.Last().GetType() != typeof(Cashier.CashierHomePage)))
                    {
                        await this.Navigation.PushModalAsync(new Cashier.CashierHomePage("DEPOSIT"));
                    }
                    IsClicked = false;
                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnOpenCashierTapped " + ex.Message);
            }
        }

        async void OnBellTap(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;

                    // Shows the same notifications popup that ShowNotifications opens after login.
                    var popuppage = new NotificationBaners();
                    await PopupNavigation.Instance.PushAsync(popuppage);
                    IsClicked = false;

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message);
            }
        }

        async void OnGiftTap(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    // Uses whatever title and link GetRewardsDetails last stored, or the defaults
                    // if it has not completed.
                    await PopupNavigation.Instance.PushAsync(new GiftPopup(RewardsTitle, RewardsURL));
                    IsClicked = false;
                    // Records the current reward version as the gift version once the push
                    // returns; the value is 0 if no version was loaded.
                    SettingsImplementationChanges.GiftVersionCode = RewardsVersion;

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message);
            }
        }      

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The tapped item is passed on as an untyped object, and its members are resolved
                // at run time inside OpenTourneyLobby.
                var arrMTTtable = e.Item;
                if (arrMTTtable != null)
                {
                    OpenTourneyLobby(arrMTTtable);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-Handle_ItemTapped " + ex.Message);
            }
        }

        /// <summary>
        /// BeginInvokeOnMainThread only queues the work, so the returned task completes before the
        /// modal is pushed and the outer catch sees only queuing errors. The item must expose
        /// TourID and Password at run time; if either is missing, the binder exception is logged as
        /// the INNER error.
        /// </summary>
        public async Task OpenTourneyLobby(dynamic TournamentData)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Skips the push when tournament details are already the top modal page,
                        // which stops duplicate pages from double taps.
                        if (this.Navigation.ModalStack.Count == 0 || (this.Navigation.ModalStack.Last().GetType() != typeof(TournamentGameDetails)))
                            await this.Navigation.PushModalAsync(new TournamentGameDetails(TournamentData.TourID, true, TournamentData.Password));
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error HomeLobby-OpenTourneyLobby[INNER] " + ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby OpenTourneyLobby" + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Handles the user view model's DisplayAdminMessages event, which may be raised off the UI
        /// thread, so the toast is marshalled to the main thread.
        /// </summary>
        private void DisplayAdminMSG(string obj)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    CustomToast.ShortMessage(obj);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomeLobby DisplayAdminMSG" + ex.Message + ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// If the view model returns null, the previous title, link and version are kept. If
        /// Version cannot be converted, the title and link are already updated when the
        /// FormatException is logged, and the version keeps its old value.
        /// </summary>
        public async void GetRewardsDetails()
        {
            try
            {
                ObjRewardsData = await vm.GetRewardDetails();
                if (ObjRewardsData != null)
                {
                    RewardsTitle = ObjRewardsData.Title;
                    RewardsURL = ObjRewardsData.PageLink;
                    // A null Version converts to 0.
                    RewardsVersion = Convert.ToInt32(ObjRewardsData.Version);
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-GetRewardsDetails " + ex.Message);
            }
        }
        public void PlayNewGiftAnimation()
        {
        }
        internal Animation GiftAnimation()
        {
            return new Animation();
        }
        void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                App.objMainUserViewModel.isBackBtnVisible = true;
                Navigation.PushModalAsync(new Profile.ProfilePage());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-OnNickname_Tapped " + ex.Message);
            }
        }
        private async void Onbtn_PokerCashClick(object sender, EventArgs e)
        {
            try
            {
                // Shrinks the button to 60% over 100 ms and restores it over 100 ms, about 200 ms
                // in total, before any flag changes.
                await btnPokerCash.ScaleTo(0.6, 100);
                await btnPokerCash.ScaleTo(1, 100);
                App.objMainUserViewModel.IsRummyActive = false;
                // Poker cash games are picked by leaving IsRummyActive false and sending the
                // cash-game page message.
                MessagingCenter.Send<App>((App)Application.Current, "SETCASHGAMEPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }
        private async void Onbtn_PokerTourneyClick(object sender, EventArgs e)
        {
            try
            {
                await btnPokerTourney.ScaleTo(0.6, 100);
                await btnPokerTourney.ScaleTo(1, 100);

                App.objMainUserViewModel.IsRummyActive = false;
                // Poker tourney and Sit-n-Go both send SETTURNIESPAGE and differ only in which
                // flag they set to true; OnAppearing clears both flags.
                App.objMainUserViewModel.IsTourney = true;
                MessagingCenter.Send<App>((App)Application.Current, "SETTURNIESPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }
        private async void Onbtn_SitNGoClick(object sender, EventArgs e)
        {
            try
            {
                await btnSitNGo.ScaleTo(0.6, 100);
                await btnSitNGo.ScaleTo(1, 100);
                App.objMainUserViewModel.IsRummyActive = false;
                App.objMainUserViewModel.IsSitNGO = true;
                MessagingCenter.Send<App>((App)Application.Current, "SETTURNIESPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }
        private async void Onbtn_RummyPracticeClick(object sender, EventArgs e)
        {
            try
            {
                await btnRummyPractice.ScaleTo(0.6, 100);
                await btnRummyPractice.ScaleTo(1, 100);
                App.objMainUserViewModel.IsRummyActive = true;
                // Practice rummy sets IsLobbyTable and IsPractice. This handler does not reset
                // IsCash, which the real-money button sets.
                SettingsImplementationChanges.IsLobbyTable = true;
                ModCommon.IsPractice = true;
                MessagingCenter.Send<App>((App)Application.Current, "SETCASHGAMEPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }
        private async void Onbtn_RummyRealMoneyClick(object sender, EventArgs e)
        {
            try
            {
                await btnRummyRealMoney.ScaleTo(0.6, 100);
                await btnRummyRealMoney.ScaleTo(1, 100);
                App.objMainUserViewModel.IsRummyActive = true;
                SettingsImplementationChanges.IsLobbyTable = true;
                // Real-money rummy sets IsCash and leaves IsPractice as it was.
                ModCommon.IsCash = true;
                MessagingCenter.Send<App>((App)Application.Current, "SETCASHGAMEPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }
        private async void Onbtn_RummyTourneyClick(object sender, EventArgs e)
        {
            try
            {
                await btnRummyTourney.ScaleTo(0.6, 100);
                await btnRummyTourney.ScaleTo(1, 100);
                App.objMainUserViewModel.IsRummyActive = true;
                // Rummy tournaments send the same tournaments message as poker, with IsRummyActive
                // true and the rummy tournament flag set.
                App.objMainUserViewModel.IsRummmyTournament = true;
                MessagingCenter.Send<App>((App)Application.Current, "SETTURNIESPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }

        #region --Dispose Properties--
        // Track whether Dispose has been called.
        private bool disposed = false;

        /// <summary>
        /// Wraps a zero handle it does not own, so disposing it releases no real OS resource (on
        /// Linux and Android, owning it would close file descriptor 0).
        /// </summary>
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        // Finalizer
        ~HomeLobby()
        {
            // The finalizer goes through the public Dispose, so it takes the same path as an
            // explicit call, including the disposing branch.
            Dispose();
        }
        /// <summary>
        /// Implement IDisposable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit dispose, the finalizer is no longer needed.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposing of all the managed and unmanaged resources
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected virtual void Dispose(bool disposing)
        {
            // A second call returns early, so the handle is disposed at most once by this method.
            if (disposed)
                return;
            if (disposing)
            {
                // Disposing the wrapper releases nothing, because it was created with ownsHandle
                // false.
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion
    }
}
