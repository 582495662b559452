/*
 * Shows the user's active tables and watched tables in one flow list with two tabs, and opens or
 * closes a table when an item or its close box is tapped. A GameLobbyViewModel created with the
 * page is the binding context. BindDataToListView reloads the view model's data, then SetTab
 * points the list at either vm.Items or vm.WatcherItems, depending on the remembered ActiveTab.
 * App-wide MessagingCenter messages and the view model's UpdateActiveTableLobby event drive
 * refreshes, watcher additions and removals from outside the page. Taps pass through
 * Handle_ItemTapped, which stores the item and sets the IsTapped guard before OnTableTap hands the
 * item over on the main thread.
 */
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Lobby;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CallaLio.UtilityClasses.ModCommon;

namespace CallaLio.Views.Lobby
{
    /// <summary>
    /// Active Table page Tourney and table
    /// Living with watching table
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveTablePage : ContentPage,IDisposable
    {
        public ActiveTablePage()
        {
            // vm already exists here because its field initializer runs before the constructor
            // body.
            BindingContext = vm;
            InitializeComponent();
            // Each time the view model raises this event, the whole list is reloaded, not only the
            // count.
            vm.UpdateActiveTableLobby += () =>
            {
                BindDataToListView();
            };
            // Both this message and LoadValuesAfterLogin refresh only the table count, not the
            // list contents.
            MessagingCenter.Subscribe(Application.Current, "ActiveTableList", (App sender) => {
                GetActiveTablesCount();
            });
            MessagingCenter.Subscribe(Application.Current, "LoadValuesAfterLogin", (App sender) => {
                GetActiveTablesCount();
            });
#region Player -- Add Tourney Watcher
            // Tourney watchers are added from the tournament info payload and removed by table id
            // string. The view model keeps the watcher collection that the Watcher tab shows.
            MessagingCenter.Subscribe(Application.Current, "AddTourneyWatcherTables", (App sender, Models.TournamentInfo ObjData) => {
                vm.AddWatcherTourney(ObjData);
            });
            MessagingCenter.Subscribe(Application.Current, "RemoveTourneyWatcherTables", (App sender,string TableId) => {
                vm.CloseWatcherFromTable(TableId);
            });
            MessagingCenter.Subscribe(Application.Current, "ActiveTableListAndCount", (App sender) => {
                // The refresh is marshalled to the main thread, and any exception thrown while
                // starting it is swallowed.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        UpdateActivePlayerList();
                    }
                    catch (Exception) { }
                });
            });
#endregion
        }

        private GameLobbyViewModel vm = new GameLobbyViewModel();
        /// <summary>
        /// Holds "Active" or "Watcher" so that a reload through BindDataToListView restores the tab
        /// that was showing.
        /// </summary>
        string ActiveTab = "Active";
        public async void UpdateActivePlayerList()
        {
            try
            {
                // UpdateActivePlayerList is async void, so callers continue at once while it waits
                // four seconds before refreshing both count and list.
                await Task.Delay(4000);
                GetActiveTablesCount();
                BindDataToListView();
            }
            catch (Exception)
            {
            }
        }

        public async void GetActiveTablesCount()
        {
            await vm.GetActiveTablesCount();
            Device.BeginInvokeOnMainThread(() =>
            {
            });
        }

        public async void OnCloseTable(object sender, EventArgs args)
        {
            try
            {
                ActiveTableList.IsEnabled = false;
                vm.IsBusy = true;
                // The close box's BindingContext is the row model. If the cast fails, the catch
                // re-enables the list and clears the busy flag.
                var model = (GameLobbyViewModel.ActiveTableTabModel)((BoxView)sender).BindingContext;
                if (model.IsTable)
                {
                    // A plain table is identified by its table id alone. A tournament table joins
                    // both ids, for example tournament 12 and table 3 give "12-3".
                    TableID = model.tableid.ToString();
                }
                else
                {
                    TableID = model.Tournamentid.ToString() +"-"+ model.tableid.ToString();
                }
                
                // The id is broadcast so a subscriber elsewhere closes the table. After that, the
                // row is removed from the watcher list locally.
                MessagingCenter.Send<App, string>(Application.Current as App, "CloseTableFromActiveList", TableID);
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
                vm.RemoveWatcherTourney(model);
                
            }
            catch (Exception e)
            {
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error ActiveTab-OnCloseTable " + e.Message.ToString());
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Clears the tap guard so a table can be opened again after returning to this
                // page.
                IsTapped = false;
                BindDataToListView();
                GetActiveTablesCount();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ActiveTab-OnAppearing " + e.Message.ToString());
            }
        }

        public async void BindDataToListView()
        {
            try
            {
                // The list stays disabled, blocking taps, until SetTab has bound the freshly
                // loaded data.
                vm.IsBusy = true;
                ActiveTableList.IsEnabled = false;
                await vm.GetActiveTables();
                // Clearing the source first makes the assignment in SetTab a real change, even
                // when it is the same collection instance.
                ActiveTableList.FlowItemsSource = null;
                SetTab(ActiveTab);
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
            }
            catch (Exception e)
            {
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error ActiveTab-BindDataToListView " + e.Message.ToString());
            }
        }

        string TableID;
        object TableData;
        bool IsTapped = false;
        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                // TableData is read later by OnTableTap inside a main-thread callback, not passed
                // as an argument.
                TableData = e.Item;
                // IsTapped ignores further taps until OnTableTap finishes or an exception resets
                // it.
                if (!IsTapped)
                {
                    IsTapped = true;
                    await ModCommon.ShowGamePageLoading();
                    // OnTableTap is not awaited. Its work is queued to the main thread and runs
                    // after this handler returns.
                    OnTableTap();
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error ActiveTables-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        public async Task OnTableTap()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // The cast to dynamic makes the call bind at run time against the item's
                    // actual type. A binding failure throws and is caught below, which resets
                    // IsTapped.
                    ModCommon.ImplemultiTable.NotifyMultiGameTableControl((dynamic)TableData);
                    if (!ModCommon.IsGameTableOpen)
                    {
                        // The game table is only asked to show when ModCommon reports that it is
                        // not already open.
                        MessagingCenter.Send<App, bool>((Application.Current as App), "ShowTableGameTable", true);
                    }
                    ModCommon.ClosePopupPage();
                    IsTapped = false;
                }
                catch (Exception e)
                {
                    IsTapped = false;
                    ModCommon.TraceLog("Error ActiveTables-OpenTableFromActive [INNER] " + e.Message.ToString() + e.StackTrace.ToString());
                }
            });
        }

        void Active_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Active");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Active_Clicked " + ex.Message.ToString());
            }
        }

        void Watcher_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Watcher");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Watcher_Clicked " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Any header other than "Active" or "Watcher" changes nothing. When the chosen collection
        /// is null, the list source is still set but the empty-label visibility keeps its previous
        /// value.
        /// </summary>
        void SetTab(string Header)
        {
            try
            {

                if (Header == "Active")
                {
                    ImgActiveTabBG.Opacity = 1;
                    ImgWatcherTabBG.Opacity = 0;
                    ActiveTab = "Active";
                    // The empty label is shown only when the collection exists and has zero items.
                    ActiveTableList.FlowItemsSource = vm.Items;
                    if(vm.Items != null)
                    {
                        if (vm.Items.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else {
                            lblActiveTable.IsVisible = true;

                        }
                    }
                    
                }
                else if (Header == "Watcher")
                {
                    ImgWatcherTabBG.Opacity = 1;
                    ImgActiveTabBG.Opacity = 0;
                    ActiveTab = "Watcher";
                    ActiveTableList.FlowItemsSource = vm.WatcherItems;
                    if(vm.WatcherItems != null)
                    {
                        if (vm.WatcherItems.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else {
                            lblActiveTable.IsVisible = true;
                        }
                    }
                    
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ActiveTab-SetTab " + e.Message.ToString());
            }
        }

        ~ActiveTablePage()
        {
            Dispose();
        }

        #region IDisposable Support
        private bool disposed = false;
        /// <summary>
        /// The handle wraps a zero pointer with ownsHandle false. It is the only resource that
        /// Dispose(bool) releases.
        /// </summary>
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        public void Dispose()
        {
            Dispose(true);
            // Once Dispose has run, finalization is suppressed, so the destructor above will not
            // call it again.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Calls after the first one return here, so the handle is disposed at most once.
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion
    }

}
