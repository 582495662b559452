/*
 * Shows one tournament's tables through a TournamentViewModel bound to the page. The constructor
 * starts a first load, then a SharedTimer reloads the tables every 30 seconds, and callers end
 * that refresh with StopTournamentTimer. A row tap hands the item to OpenGameTable, guarded by
 * IsTapped. The close button pops the top modal. Each handler logs its exceptions and does not
 * rethrow them.
 */
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Tournament;
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;
using Xamarin.Forms;

namespace CallaLio.Views.GlobalTournaments
{
    /// <summary>
    /// The tables of a poker tournament (opened with its id from the lobbies), refreshed every 30
    /// seconds while shown; a table tap opens that table.
    /// </summary>
    public partial class TournamentGameDetails
    {
        TournamentViewModel tvm;
        bool IsTapped;
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        bool disposed = false;
        SharedTimer TournamentLobbyRefreshTimer;

        /// <summary>
        /// The first load is started without being awaited, so the constructor returns before the
        /// tables arrive. A failure here is only logged and can leave tvm or the timer null;
        /// StopTournamentTimer's ?. tolerates a null timer.
        /// </summary>
        public TournamentGameDetails(int tourId, bool fromLobby, string password) : this()
        {
            try
            {
                tvm = new TournamentViewModel(tourId);
                BindingContext = tvm;
                _ = tvm.GetTourneyTables();
                // Each tick is posted to the main thread, so the reload and the bound properties
                // it changes run on the UI thread.
                TournamentLobbyRefreshTimer = new SharedTimer(TimeSpan.FromSeconds(30), () => Device.BeginInvokeOnMainThread(async () => await tvm.GetTourneyTables()));
                TournamentLobbyRefreshTimer.Start();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-Ctor " + ex.Message);
            }
        }

        public void StopTournamentTimer()
        {
            try
            {
                TournamentLobbyRefreshTimer?.Stop();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-StopTournamentTimer " + ex.Message);
            }
        }

        async void OnTourneyTableTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A null item, or a tap while IsTapped is set, does nothing. Both IsTapped and
                // IsEnableButton are set before the await, so a second tap that arrives while
                // OpenGameTable runs is dropped.
                if (e.Item == null || IsTapped)
                    return;
                IsTapped = true;
                tvm.IsEnableButton = false;
                await OpenGameTable(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnTourneyTableTapped " + ex.Message);
            }
        }

        async void OnBtnClosePopup(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnBtnClosePopup " + ex.Message);
            }
        }
    }
}
