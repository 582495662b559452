using System;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Lobby;

namespace CallaLio.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        GameLobbyViewModel vm = new GameLobbyViewModel();
        bool IsTapped;
        dynamic ObjLobbyData;
        LobbyTables ObjLobbyTables;
        bool isBuyInAscDscClicked, isBlindsAscDscClicked;
        bool disposed;
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        /// <summary>
        /// Rummy mode opens on the tab HomeLobby chose (IsPractice or IsCash, cleared here) with
        /// Points; poker mode loads the ring tables.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                bool isRummy = App.objMainUserViewModel.IsRummyActive;
                RummyGrid.IsVisible = isRummy;
                PokerGrid.IsVisible = !isRummy;
                if (isRummy)
                {
                    // HomeLobby's choice is used once and then cleared, so coming back to this
                    // page keeps the tab the player left on.
                    if (ModCommon.IsPractice || ModCommon.IsCash)
                    {
                        // The Practice or Cash tab is set first, then the Points tab.
                        SetTab(ModCommon.IsPractice ? "Practice" : "Cash");
                        SetTab("Points");
                        ModCommon.IsPractice = false;
                        ModCommon.IsCash = false;
                    }
                    // Points values load once per view model; later appearances reuse them.
                    if (vm.PointsValuesList == null)
                        vm.LoadPointsValues();
                }
                else
                {
                    // Poker tables are reloaded on every appearance.
                    LoadLobbydata();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewGameLobby-OnAppearing " + ex.Message);
            }
        }

        /// <summary>The five rummy tabs: the tap's parameter names the tab.</summary>
        void OnRummyTab_Tapped(object sender, EventArgs e)
        {
            // The cast assumes a tap gesture whose parameter is a string tab name; any other
            // sender throws here.
            SetTab((string)((TappedEventArgs)e).Parameter);
        }

        /// <summary>The iPhone menu's entries close it.</summary>
        void OnIPhoneMenuClicked(bool IsShow)
        {
            vm.IsIPhoneMenuVisible = IsShow;
        }
    }
}
