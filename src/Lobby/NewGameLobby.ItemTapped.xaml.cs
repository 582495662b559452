/*
 * Reacts to taps on lobby list items: the tapped item is stored in ObjLobbyData, and the IsTapped
 * flag stops further taps from starting another open until it is cleared. OpenSelectedTable passes
 * the stored item to the multi-table control, broadcasts "ShowTableGameTable", then clears
 * IsTapped and the busy state, also after a caught exception.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;
using CallaLio.UtilityClasses;
using CallaLio.Views.ActionButton;
using System.Net.Http;
using Newtonsoft.Json;

namespace CallaLio.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        private async void OpenSelectedTable()
        {
            try
            {
                // When a game table is already open, nothing is shown, but both flags are still
                // reset below.
                if (!ModCommon.IsGameTableOpen)
                {
                    ModCommon.ImplemultiTable.NotifyMultiGameTableControl(ObjLobbyData);
                    MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", true);
                }
                // Clearing both flags lets the next tap through.
                vm.IsBusy = false;
                IsTapped = false;
            }
            catch (Exception ex)
            {
                IsTapped = false;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error Lobby-GetProtectedCommand[INNER] " + ex.Message.ToString());
            }
        }

        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A null item leaves ObjLobbyData and IsTapped unchanged.
                if (e.Item == null)
                {
                    return;
                }
                // Assigned even while a tap is pending, so a later tap replaces the item that
                // OpenSelectedTable reads.
                ObjLobbyData = e.Item;
                if (!IsTapped)
                {
                    IsTapped = true;
                    OnTapOpenGameTable();
                }
            }
            catch (Exception ex)
            {
                // Cleared so a failed tap does not block later taps.
                IsTapped = false;
                ModCommon.TraceLog("Error NewGameLobby-Handle_ItemTapped " + ex.Message.ToString());
            }
        }
    }
}
