/*
 * Shows a popup that lists the entries of a running tournament, loaded through a
 * TournamentViewModel. The caller sets TourID before the popup appears. OnAppearing copies it into
 * the view model and loads the list, and the view model's UpdateEntryList event triggers the same
 * reload later. Closing by button or by disappearing raises PopupClose. Dispose releases a
 * SafeFileHandle over a zero pointer, at most once.
 */
using System;
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.ViewModels.Tournament;
using CallaLio.Models;
using CallaLio.Views.CocossharpGameTable;
using POPUPPAGES = CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Services;

namespace CallaLio.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RunningTourneyInfo : PopupPage, IDisposable
    {
        TournamentViewModel tvm;
        public bool IsPageOpen;
        public int TourID = 0;
        TourneyPlayersData playerDatas;
        public event POPUPPAGES.PopupCloseDelegate PopupClose;
        public event POPUPPAGES.PopupCommandDelegate PopupCommand;
        public RunningTourneyInfo()
        {
            // The view model starts with id 0; the caller's TourID is copied into it in
            // OnAppearing.
            tvm = new TournamentViewModel(0);
            this.BindingContext = tvm;
            InitializeComponent();
            // Each UpdateEntryList raised by the view model reloads the list while the page is
            // open.
            tvm.UpdateEntryList += (() =>
            {
                BindEntryData();
            });
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // This must come before BindEntryData so the load uses the id the caller set.
                tvm.TourID = TourID;
                BindEntryData();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RunningTourneyInfo OnAppearing " + ex.Message + ex.StackTrace);
            }
        }

        public async void BindEntryData()
        {
            try
            {
                // IsBusy is cleared on both the success and the exception path, so a failed load
                // never leaves it true.
                tvm.IsBusy = true;
                playerDatas = await tvm.BindEntryData();
                EntryListView.ItemsSource = playerDatas;
                tvm.IsBusy = false;
            }
            catch (Exception ex)
            {
                tvm.IsBusy = false;
                ModCommon.TraceLog("Error Tournament-RunningTourneyInfo-LoadData " + ex.Message);
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupClose != null) PopupClose();
                // PopAsync runs only when the popup stack is non-empty, and it is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error  RunningTourneyInfo OnBtnClosePopup " + ex.Message + ex.StackTrace); }
        }


        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // The list source is dropped when the page hides; OnAppearing binds a fresh list.
                EntryListView.ItemsSource = null;
                IsPageOpen = false;
                if (PopupClose != null)
                {
                    PopupClose();
                }
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error  RunningTourneyInfo OnDisappearing " + ex.Message + ex.StackTrace);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as unhandled, leaving it to default handling.
            return false;
        }


        #region < IDisposable >

        private global::System.Runtime.InteropServices.SafeHandle handle =
            new global::Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        private bool disposed;
        ~RunningTourneyInfo()
        {
            Dispose();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The disposed flag turns repeat calls into no-ops; the handle is released only when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }
}
