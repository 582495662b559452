/*
 * Runs a tournament lobby page that lists tournaments fetched through TourneyViewModel and offers
 * two tab sets: All/Free/Cash for rummy, which set vm.RummyTourneyType, and All/Texas/Omaha for
 * poker, which set TournamentFilters.GameType. Most paths end in LoadLobbydata, which stores the
 * view model's tables in ObjLobbyTables and hands them to SetDataToList. OnAppearing picks the
 * starting tab from flags on App.objMainUserViewModel, applies a filter panel left open and may
 * play a one-time swipe hint. Tapping a list item pushes a details page modally, guarded by
 * IsTapped and by a check on the top of the modal stack. The view model's UpdateMTTtables event
 * and the "RefreshMTTList" message also trigger reloads.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Tournament;
using CallaLio.Views.Menu;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Bound as the page's BindingContext; it supplies the tournament data and the IsBusy and
        /// gesture-animation flags the XAML reads.
        /// </summary>
        private TourneyViewModel vm = new TourneyViewModel();

        /// <summary>
        /// Holds the result of the most recent successful GetAllMTTTables call and is replaced on
        /// every load.
        /// </summary>
        private MTTTables ObjLobbyTables;
        /// <summary>
        /// Assigned only in UpdateTournyList, to a started SharedTimer that reloads every 30
        /// seconds.
        /// </summary>
        private SharedTimer TournamentListTimer;

        /// <summary>
        /// Blocks a second tap from starting another navigation while one is being queued; cleared
        /// once the push is queued or on error.
        /// </summary>
        private bool IsTapped;
        private bool disposed = false;
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        public NewTourneyLobby()
        {
            try
            {
                // The context is set before InitializeComponent, so the XAML bindings find vm as
                // soon as they are created.
                BindingContext = vm;
                InitializeComponent();

                // Lets the view model ask for a reload without referring to the page.
                vm.UpdateMTTtables += () => {
                    LoadLobbydata();
                };

                // A "RefreshMTTList" message from App selects the All games tab, and BtnTabActive
                // then reloads the list itself.
                MessagingCenter.Subscribe<App>(Application.Current, "RefreshMTTList", (sender) => {
                    BtnTabActive("BtnAll");
                });

            }
            catch (Exception)
            {
                // Rethrows unchanged, so a failure during construction reaches whoever creates the
                // page.
                throw;
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                IsTapped = false;

                // Clears the remembered tapped tournament on every appearance;
                // RummyHandle_ItemTapped sets it again after the next tap.
                App.objMainUserViewModel.TourListData = null;

                // The rummy branch only fixes the tab labels and, for rummy tournaments, selects
                // All. There is no immediate load here, only the delayed one that SetTab
                // schedules.
                if (App.objMainUserViewModel.IsRummyActive)
                {
                    if (App.objMainUserViewModel.IsRummmyTournament)
                    {
                        SetTab("All");
                    }
                    lblAllTab.Text = "ALL";
                    lblFreeTab.Text = "FREE";

                    lblCashTab.Text = "CASH";
                }
                else
                {
                    try
                    {
                        if (ImgNoDataFound.IsVisible)
                        {
                            ImgNoDataFound.IsVisible = false;
                        }

                        // Picks the poker tab: IsSitNGO selects Texas, otherwise IsTourney selects
                        // Omaha, otherwise All. BtnTabActive already loads data, so the
                        // LoadLobbydata call that follows starts a second load.
                        if (App.objMainUserViewModel.IsSitNGO)
                        {
                            BtnTabActive("BtnHoldem");
                        }
                        else if (App.objMainUserViewModel.IsTourney)
                        {
                            BtnTabActive("BtnOmaha");
                        }
                        else
                        {
                            BtnTabActive("BtnAll");
                        }

                        LoadLobbydata();

                        // Checking Filters tab visibility to ApplyFilters while coming from anyscreens
                        if (TourneyFilterOption.IsVisible)
                        {
                            TourneyFilterOption.IsVisible = false;

                            // Filters are applied before the reload, so the list reflects the
                            // panel's settings when the page is shown again.
                            TournamentFilters.ApplyFilters();
                            LoadLobbydata();
                        }

                        // This is a one-shot hint because the flag is cleared right after
                        // starting. The 1000 ms animation repeats until StopGestureAnimation runs
                        // after 6000 ms, which gives about six cycles.
                        if (SettingsImplementationChanges.IsShowTourneyLobbyGestures)
                        {
                            vm.IsVisibleGestureAnimation = true;
                            IconSwipeDownGesture.Animate("ROTATESCROLLGESTURETOURNEYANIMATION", HandScrollGestureShake(), length: 1000, easing: Easing.Linear, repeat: () => true);
                            // The delay task is not awaited; StopGestureAnimation runs when it
                            // completes.
                            Task.Delay(6000).ContinueWith(v => { StopGestureAnimation(); });
                            SettingsImplementationChanges.IsShowTourneyLobbyGestures = false;
                        }

                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error NewTourneyLobby-OnAppearing " + ex.Message.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewGameLobby-OnAppearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Each of the three rummy tab handlers passes its header string to SetTab and only logs on
        /// failure.
        /// </summary>
        private void All_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("All");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PointsTables-Points_Clicked " + ex.Message.ToString());
            }
        }
        private void Free_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Free");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error DealsTables-Deals_Clicked " + ex.Message.ToString());
            }
        }
        private void Cash_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Cash");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PoolTables-Pool_Clicked " + ex.Message.ToString());
            }
        }

        /// <summary>
        ///  SET TAB ENABLED
        /// </summary>
        /// <param name="Header"></param>
        private void SetTab(string Header)
        {
            try
            {
                // Each known header makes its own "On" image opaque, hides its "Off" image and
                // turns its label black, and it does the reverse for the other two tabs. It also
                // stores "A", "F" or "C" as vm.RummyTourneyType. An unknown header changes nothing
                // visible but still schedules the refresh below.
                if (Header == "All")
                {
                    ImgAllOn.Opacity = 1;
                    ImgAllOff.Opacity = 0;

                    ImgFreeOn.Opacity = 0;
                    ImgFreeOff.Opacity = 1;

                    ImgCashOn.Opacity = 0;
                    ImgCashOff.Opacity = 1;

                    this.lblAllTab.TextColor = Color.Black;
                    this.lblFreeTab.TextColor = Color.White;
                    this.lblCashTab.TextColor = Color.White;

                    vm.RummyTourneyType = "A";
                }
                else if (Header == "Free")
                {
                    this.ImgFreeOn.Opacity = 1;
                    this.ImgFreeOff.Opacity = 0;


                    ImgAllOn.Opacity = 0;
                    ImgAllOff.Opacity = 1;
                    ImgCashOn.Opacity = 0;
                    ImgCashOff.Opacity = 1;

                    this.lblFreeTab.TextColor = Color.Black;
                    this.lblAllTab.TextColor = Color.White;
                    this.lblCashTab.TextColor = Color.White;

                    vm.RummyTourneyType = "F";
                }
                else if (Header == "Cash")
                {
                    ImgCashOn.Opacity = 1;
                    ImgCashOff.Opacity = 0;

                    this.ImgFreeOn.Opacity = 0;
                    this.ImgFreeOff.Opacity = 1;


                    ImgAllOn.Opacity = 0;
                    ImgAllOff.Opacity = 1;

                    this.lblCashTab.TextColor = Color.Black;
                    this.lblFreeTab.TextColor = Color.White;
                    this.lblAllTab.TextColor = Color.White;

                    vm.RummyTourneyType = "C";
                }
                // The task is discarded, and each call schedules its own reload. Switching tabs
                // three times therefore queues three reloads, each 60 seconds after its own tap.
                _ = RefreshTourneyListEveryMinute();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-SetTab " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Runs once per call, not on a repeating schedule: it waits 60000 ms and reloads only if
        /// IsRummmyTournament is still true at that moment.
        /// </summary>
        public async Task RefreshTourneyListEveryMinute()
        {
            await Task.Delay(60000);
            if (App.objMainUserViewModel.IsRummmyTournament)
            {
                LoadLobbydata();
            }
        }

        /// <summary>
        /// RUMMY TOURNAMENT LIST - ITEM TAPPED EVENT
        /// </summary>
        public async void RummyHandle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;
                // TourListData is set after GetRummyDetails returns, which happens once the push
                // has been queued rather than once the page is shown.
                await GetRummyDetails(e.Item);
                App.objMainUserViewModel.TourListData = e.Item;


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RummyHandle_ItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// RUMMY GET DETAILS OF TOUR
        /// </summary>
        public async Task GetRummyDetails(dynamic TournamentData)
        {
            try
            {
                // A tap that arrives while IsTapped is true is ignored. Otherwise the busy
                // indicator turns on and the push is queued on the main thread.
                if (!IsTapped)
                {
                    IsTapped = true;
                    vm.IsBusy = true;

                    Device.BeginInvokeOnMainThread(async () => {
                        try
                        {

                            // Pushes only when no modal is open or the top modal is not already a
                            // RummyTournamentGameDetails. For example, if such a page is on top
                            // when a second tap's push runs, that push is skipped and only IsBusy
                            // is cleared.
                            if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(GlobalTournaments.RummyTournamentGameDetails))
                            {
                                // The whole dynamic list item goes to the details page unchanged.
                                GlobalTournaments.RummyTournamentGameDetails objTournamentGameDetails = new GlobalTournaments.RummyTournamentGameDetails(TournamentData);
                                await Navigation.PushModalAsync(objTournamentGameDetails);
                            }
                            vm.IsBusy = false;
                        }
                        catch (Exception ex)
                        {
                            vm.IsBusy = false;
                            ModCommon.TraceLog("Error TourneyLobby-GetRummyDetails " + ex.Message.ToString());
                        }
                    });
                    // IsTapped clears as soon as the work is queued, not when the push completes.
                    // From then on, the modal-stack check is what stops a duplicate page.
                    IsTapped = false;
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error TourneyLobby-GetRummyDetails " + ex.Message.ToString());
            }
        }

        #region HAND GESTURES TOURNEY GESTURE ANIMATION
        /// <summary>
        /// Builds one cycle of the hand icon's movement on TranslationY, with fractions of the
        /// cycle's length. With the 1000 ms length used in OnAppearing, it moves 0→50 over 200–400
        /// ms, 50→100 over 400–700 ms and 100→50 over 700–800 ms.
        /// </summary>
        internal Animation HandScrollGestureShake()
        {
            Animation animation;
            animation = new Animation();
            try
            {
                animation.WithConcurrent((f) => IconSwipeDownGesture.TranslationY = f, 0, 50, Easing.Linear, 0.2, 0.4);
                animation.WithConcurrent((f) => IconSwipeDownGesture.TranslationY = f, 50, 100, Easing.Linear, 0.4, 0.7);
                animation.WithConcurrent((f) => IconSwipeDownGesture.TranslationY = f, 100, 50, Easing.Linear, 0.7, 0.8);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-HandScrollGestureShake " + ex.Message.ToString() + ex.StackTrace);
            }
            return animation;
        }

        public void StopGestureAnimation()
        {
            try
            {
                // The name must match the one given to Animate in OnAppearing, or the repeating
                // animation keeps running.
                IconSwipeDownGesture.AbortAnimation("ROTATESCROLLGESTURETOURNEYANIMATION");
                vm.IsVisibleGestureAnimation = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-StopGestureAnimation " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion

        /// <summary>
        /// Each call creates and starts a new 30-second SharedTimer and keeps only the newest one
        /// in TournamentListTimer.
        /// </summary>
        private void UpdateTournyList()
        {
            try
            {
                TournamentListTimer = new SharedTimer(TimeSpan.FromSeconds(30), () =>
                {
                    LoadLobbydata();
                }).Start();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-UpdateMTTListTimer " + ex.Message.ToString());
            }
        }

        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                await OpenTourneyDetails(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// This is the poker counterpart of GetRummyDetails and uses the same IsTapped guard and
        /// modal-stack check. TourID and Password are read from the dynamic item at runtime inside
        /// the queued lambda, so a missing member is caught by the inner catch, which clears
        /// IsBusy.
        /// </summary>
        public async Task OpenTourneyDetails(dynamic TournamentData)
        {
            try
            {
                if (!IsTapped)
                {
                    IsTapped = true;
                    vm.IsBusy = true;

                    #region NOT ALLOW TO OPEN DETAILS WHEN FILTERS IS OPEN IN LOBBY
                    try
                    {
                        // While the filter panel is open, the tap only closes the panel and
                        // applies the filters, and no details page opens. The early return resets
                        // IsTapped and vm.IsBusy, so no spinner stays over the list.
                        if (TourneyFilterOption.IsVisible)
                        {
                            TourneyFilterOption.IsVisible = false;
                            TournamentFilters.ApplyFilters();

                            IsTapped = false;
                            vm.IsBusy = false;
                            return;
                        }
                    }
                    catch (Exception) { }

                    #endregion

                    Device.BeginInvokeOnMainThread(async () => {
                        try
                        {
                            if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(GlobalTournaments.TournamentGameDetails))
                            {
                                // The details page gets the tournament id, the fixed flag true and
                                // the item's password.
                                GlobalTournaments.TournamentGameDetails objTournamentGameDetails = new GlobalTournaments.TournamentGameDetails(TournamentData.TourID, true, TournamentData.Password);
                                await Navigation.PushModalAsync(objTournamentGameDetails);
                            }
                            vm.IsBusy = false;
                        }
                        catch (Exception ex)
                        {
                            vm.IsBusy = false;
                            ModCommon.TraceLog("Error TourneyLobby-OpenTourneyDetails[INNER] " + ex.Message.ToString());
                        }
                    });
                    IsTapped = false;
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error TourneyLobby-OpenTourneyDetails " + ex.Message.ToString());
            }
        }

        #region Events
        private void OnAllTab_Tapped(object sender, EventArgs e)
        {
            BtnTabActive("BtnAll");
        }

        private void OnBtnTexasTab_Tapped(object sender, EventArgs e)
        {
            BtnTabActive("BtnHoldem");
        }

        private void OnBtnOmahaTab_Tapped(object sender, EventArgs e)
        {
            BtnTabActive("BtnOmaha");
        }
        #endregion

        /// <summary>
        /// A tap on the background matters only while the filter panel is open. It then closes the
        /// panel, applies the filters and reloads; otherwise it does nothing.
        /// </summary>
        private void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (TourneyFilterOption.IsVisible)
                {
                    TourneyFilterOption.IsVisible = false;
                    TournamentFilters.ApplyFilters();
                    LoadLobbydata();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Each known name swaps the selected button's normal image for its "_Over" image and
        /// restores the other two. It then stores "TX", "OH" or "AT" in TournamentFilters.GameType
        /// and calls the matching TournamentFilters setup method.
        /// </summary>
        public void BtnTabActive(string StrBtnName)
        {
            try
            {
                if (StrBtnName == "BtnHoldem")
                {
                    BtnTexas.Opacity = 0;
                    BtnTexas_Over.Opacity = 1;
                    BtnOmaha.Opacity = 1;
                    BtnOmaha_Over.Opacity = 0;
                    BtnAllGames.Opacity = 1;
                    BtnAllGames_Over.Opacity = 0;
                    TournamentFilters.GameType = "TX";
                    TournamentFilters.SetTexasTab();
                }
                else if (StrBtnName == "BtnOmaha")
                {
                    BtnOmaha.Opacity = 0;
                    BtnOmaha_Over.Opacity = 1;
                    BtnAllGames.Opacity = 1;
                    BtnAllGames_Over.Opacity = 0;
                    BtnTexas.Opacity = 1;
                    BtnTexas_Over.Opacity = 0;

                    TournamentFilters.GameType = "OH";
                    TournamentFilters.SetOmahaTab();
                }
                else if (StrBtnName == "BtnAll")
                {
                    BtnAllGames.Opacity = 0;
                    BtnAllGames_Over.Opacity = 1;
                    BtnTexas.Opacity = 1;
                    BtnTexas_Over.Opacity = 0;
                    BtnOmaha.Opacity = 1;
                    BtnOmaha_Over.Opacity = 0;
                    TournamentFilters.GameType = "AT";
                    TournamentFilters.SetGameType();
                }

                // Reloads for every name, including one that matches none of the three branches.
                LoadLobbydata();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-BtnTabActive " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it and overlapping calls can finish in any
        /// order. The list then shows whichever response arrives last. The catch also clears
        /// IsBusy, so a failed load leaves no busy indicator on.
        /// </summary>
        public async void LoadLobbydata()
        {
            try
            {
                // The no-data image is hidden at the start of every load.
                if (ImgNoDataFound.IsVisible)
                {
                    ImgNoDataFound.IsVisible = false;
                }
                vm.IsBusy = true;
                // If GetAllMTTTables throws, ObjLobbyTables keeps its previous value and
                // SetDataToList is not called.
                ObjLobbyTables = await vm.GetAllMTTTables();

                SetDataToList();
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                ModCommon.TraceLog("Error TourneyLobby-LoadLobbydata " + ex.Message.ToString());
            }
        }
    }
}
