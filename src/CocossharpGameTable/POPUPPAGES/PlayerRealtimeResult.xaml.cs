using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using CallaLio.UtilityClasses;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerRealtimeResult : PopupPage, IDisposable
    {

        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        public ObservableCollection<CallaLio.Models.TableResult> objPlayerList;
        public ObservableCollection<CallaLio.Models.TableResult> objWatcherPlayerList;
        /// <summary>
        /// Only cleared here in OnDisappearing; this class never sets it back to true.
        /// </summary>
        public bool IsPageOpen = false;
        // Track whether Dispose has been called.
        private bool disposed = false;

        // Instantiate a SafeHandle instance.
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        public PlayerRealtimeResult()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
               


                // Not awaited. The method catches and logs its own exceptions.
                LoadRealTimeReult();


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerRealtimeResultb OnAppearing " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        async Task LoadRealTimeReult()
        {
            try
            {
                // Binds the list to the same collection instance, so items added to or removed
                // from objPlayerList show up while the panel is open. The collection must be
                // assigned before the page appears; if it is null, the list stays empty.
                RankDetailsLisView.ItemsSource = objPlayerList; 


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerRealtimeResultb LoadRealTimeReult " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                // Detaches the list from the collection while the page is hidden. OnAppearing
                // rebinds it each time the page is shown again.
                RankDetailsLisView.ItemsSource = null;
               
                
                // Raised every time the page leaves the screen, including after the pop in
                // OnBtnClosePopup. Handlers may therefore run more than once per close.
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  PlayerRealtimeResult OnDisappearing " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
               
                // Listeners are notified before the pop starts. The pop is not awaited, so it may
                // still be animating when handlers run.
                PopupClose?.Invoke();
                // PopAsync removes whichever popup is on top of the stack. The count check avoids
                // calling it on an empty stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  PlayerRealtimeResult OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false does not consume the back press, so the default back handling still
            // applies.
            return false;
        }
        ~PlayerRealtimeResult()
        {
            Dispose();
        }
        // Implement IDisposable.
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    handle.Dispose();
                }

                // Note disposing has been done.
                disposed = true;
            }
        }
    }
}
