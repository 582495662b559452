/*
 * Lets the tournament details page open a game table only while the open-table limit allows, and
 * stops its timers when the page goes away. OpenGameTable builds a key from the tournament id and
 * table id and checks it with SetOpenTableLimit against ModCommon.ActiveGameList. If the table is
 * allowed, it pops the modal and hands the table data to the multi-table control. If not, it
 * resets the tap state and shows a toast with the limit.
 */
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Tournament;
using CallaLio.Views.Lobby;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GlobalTournaments
{
    public partial class TournamentGameDetails : ContentPage, IDisposable
    {
		#region "GameTable"
		public async Task OpenGameTable(dynamic TableData)
        {
            try
            {
                // The key joins the tournament id and table id with a hyphen, e.g. tournament 7,
                // table 3 gives "7-3", and is looked up among the keys of
                // ModCommon.ActiveGameList.
                if (SetOpenTableLimit(TableData.Tournamentid.ToString() + "-" + TableData.tableid.ToString()))
                {
                    await Navigation.PopModalAsync();
                    ModCommon.ImplemultiTable.NotifyMultiGameTableControl(TableData);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                    });
                    tvm.IsEnableButton = true;
                }
                else
                {
                    // On refusal, IsTapped and the button are reset so the user can tap again.
                    IsTapped = false;
                    tvm.IsEnableButton = true;
                    await ModCommon.ClosePopupPage();
                    CustomToast.LongMessage("You can play " + Convert.ToString(ModCommon.MaxTableOpenCount) + " tables at a time!!!");
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyGameLobby-GetProtectedCommand " + ex.Message);
            }
        }
        public bool SetOpenTableLimit(string TableId)
        {
            try
            {
                // A key already in the active list is allowed even at the limit, since reopening
                // it adds no new table.
                if (ModCommon.ActiveGameList.ContainsKey(TableId))
                {
                    return true;
                }
                // Example: with MaxTableOpenCount 4 and four active games, a fifth new key is
                // refused.
                if (ModCommon.ActiveGameList.Count >= ModCommon.MaxTableOpenCount)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"GameTable - SetTableLimit {ex.Message} {ex.StackTrace}");
            }
            // If the check throws, the error is logged and the table is allowed.
            return true;
        }

        #endregion


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            StopTournamentTimer();
            if (TournamentLobbyRefreshTimer != null)
            {
                TournamentLobbyRefreshTimer.Stop();
                TournamentLobbyRefreshTimer.ReleaseMemory();
                // Clearing the field lets a later disappearance skip the stop and release for a
                // timer already handled.
                TournamentLobbyRefreshTimer = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~TournamentGameDetails()
        {
            Dispose();
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls do nothing.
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
    }
}
