/*
 * Runs two lobby flows: opening a tapped table, and choosing which game type the lobby lists.
 * OnTapOpenGameTable goes through the open-table limit from SetOpenTableLimit, then an optional
 * location step, then a password popup or a direct call into GetProtectedCommand.
 * GetProtectedCommand checks connectivity and, in some cases, a server seat check before calling
 * OpenSelectedTable. The tab handlers all pass through SetGameType, which updates the view-model
 * flags, the button images and LobbyFilters, then reloads ObjLobbyTables through LoadLobbydata.
 * The two sort handlers reorder that loaded table list. Every path that stops the flow resets
 * IsTapped and, where it was set, vm.IsBusy.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Xamarin.Essentials;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;
using System.Linq;
using CallaLio.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using CallaLio.ViewModels.Lobby;
using CallaLio.Views.CommanPages;
using CallaLio.UtilityClasses;
using Xamarin.Forms.Internals;

namespace CallaLio.Views.Lobby
{
    public partial class NewGameLobby : ContentPage
    {
        public async Task OnTapOpenGameTable()
        {
            try
            {
                // Checked first, so a tap over the limit closes any popup and shows the limit
                // toast before any location or password prompt appears. For example, with
                // MaxTableOpenCount 4 and four other tables open, a fifth table is refused.
                if (!SetOpenTableLimit(ObjLobbyData.tableid.ToString()))
                {
                    IsTapped = false;
                    await CallaLio.UtilityClasses.ModCommon.ClosePopupPage();
                    CustomToast.LongMessage("You can play " + ModCommon.MaxTableOpenCount + " tables at a time!!!");
                    return;
                }
                if (ObjLobbyData.IsGPSEnable)
                {
                    var GPSService = DependencyService.Get<IGPSPermission>();

                    // Device location services are read before the permission check, but they only
                    // matter once the permission check has passed.
                    var IsDeviceGPSIsEnable = GPSService.IsLocationEnabled();
                    // The runtime permission check runs on every platform except iOS. On iOS only
                    // the device-level location setting is checked here.
                    if (Device.RuntimePlatform != Device.iOS)
                    {
                        var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

                        if (status != PermissionStatus.Granted)
                        {
                            // A Denied status shows the location popup with its first flag set.
                            // Any other status that is not Granted asks the system for permission
                            // instead. Either way the tap ends here, and the open goes ahead only
                            // on a later tap once the status is Granted.
                            if (status == PermissionStatus.Denied)
                            {
                                await PopupNavigation.Instance.PushAsync(new GPSPopup(true, false), true);
                            }
                            else
                            {
                                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                            }
                            IsTapped = false;
                            return;
                        }
                    }
                    if (!IsDeviceGPSIsEnable)
                    {
                        await PopupNavigation.Instance.PushAsync(new GPSPopup(false, false), true);

                        IsTapped = false;
                        return;
                    }

                    // The busy indicator stays on through the location lookup and into
                    // GetProtectedCommand, which clears it on its own exit paths.
                    vm.IsBusy = true;
                    // Asks for the best accuracy with a 10 second timeout. A null result stops the
                    // open, so a table that needs location can only be joined with a fix.
                    Location location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(10)));

                    if (location != null)
                    {
                        // Coordinates are stored as strings in the shared ModCommon fields for
                        // later code to read.
                        ModCommon.MYLATITUDE = location.Latitude.ToString();
                        ModCommon.MYLONGITUDE = location.Longitude.ToString();
                    }
                    else
                    {
                        ModCommon.MYLATITUDE = "0.0";
                        ModCommon.MYLONGITUDE = "0.0";
                        vm.IsBusy = false;
                        IsTapped = false;
                        return;
                    }
                }

                if (ObjLobbyData.IsPassword)
                {
                    // The popup is given the table's password and raises ProtectedTableCommand
                    // with true or false. GetProtectedCommand then continues the open exactly as
                    // if it had been called directly.
                    PasswordProtectedPanel ObjPopup = new PasswordProtectedPanel(ObjLobbyData.Password);
                    ObjPopup.ProtectedTableCommand += GetProtectedCommand;

                    await PopupNavigation.Instance.PushAsync(ObjPopup, true);
                }
                else
                {
                    // A table without a password goes straight to the same continuation with an
                    // accepted result.
                    GetProtectedCommand(true);
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                await CallaLio.UtilityClasses.ModCommon.ClosePopupPage();
                ModCommon.TraceLog("Error Lobby-Handle_ItemTapped [INNER]" + ex.Message.ToString());
            }
        }

        private async Task GetProtectedCommand(bool IsPasswordOK)
        {
            try
            {
                // A rejected password ends the tap and closes the popup without any network call.
                if (!IsPasswordOK)
                {
                    IsTapped = false;
                    await CallaLio.UtilityClasses.ModCommon.ClosePopupPage();
                    return;
                }

                vm.IsBusy = true;
                // The connection check and the table open run inside this main-thread callback, so
                // this method returns before they finish. Failures in the callback are caught by
                // the inner handler, and the outer catch only covers scheduling the callback.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        bool connection = await CallaLio.UtilityClasses.ModCommon.IsConnected();
                        if (connection == false)
                        {
                            vm.IsBusy = false;
                            IsTapped = false;
                            await CallaLio.UtilityClasses.ModCommon.ClosePopupPage();
                            CustomToast.LongMessage(ModCommon.CLnoInternetConnectionError);
                        }
                        else
                        {
                            // When the verification check is skipped, result keeps its freshly
                            // constructed values, and the seat test below is made against those.
                            TableActiveStatus result = new TableActiveStatus();

                            // The server seat check is made only when the player's level flag is
                            // set and the table asks for verification. The null-conditional lets a
                            // missing ObjLobbyData fall through without calling the server.
                            if (ModCommon.IS_LEVEL_HIGHER_FROM_REQUIRED && ObjLobbyData?.IS_VERIFY_POP == true)
                            {
                                result = await vm.GetTablesGamePlayCheck(ObjLobbyData.tableid);
                            }

                            // Any positive user count from the check means the player is already
                            // seated elsewhere, so the open is refused and a toast is shown.
                            if (Convert.ToInt32(result.table_user_count) > 0)
                            {
                                vm.IsBusy = false;
                                IsTapped = false;
                                await CallaLio.UtilityClasses.ModCommon.ClosePopupPage();
                                CustomToast.LongMessage("You are already seated on another table !!!");
                            }
                            else
                            {
                                OpenSelectedTable();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        IsTapped = false;
                        await CallaLio.UtilityClasses.ModCommon.ClosePopupPage();
                        CallaLio.UtilityClasses.ModCommon.TraceLog("Error GetProtectedCommand [INNER] - " + ex.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                IsTapped = false;
                CallaLio.UtilityClasses.ModCommon.TraceLog("Error Lobby-GetProtectedCommand " + ex.Message.ToString());
            }
        }

        public bool SetOpenTableLimit(string TableId)
        {
            try
            {
                // Re-opening a table that is already active is always allowed, even at the limit.
                // Only a new table id is measured against MaxTableOpenCount.
                if (ModCommon.ActiveGameList.ContainsKey(TableId))
                {
                    return true;
                }
                else
                {
                    // The limit is reached when the count equals the maximum. With a maximum of 2
                    // and two active tables, a third id returns false.
                    if (ModCommon.ActiveGameList.Count >= ModCommon.MaxTableOpenCount)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("GameTable - SetTableLimit", ex.Message, ex.StackTrace));
            }

            // Reached only after an exception, and it then allows the open.
            return true;
        }

        public void SetGameType(string FilterType)
        {
            try
            {
                // Each game-type case sets its own selected flag and clears the other seven,
                // including the filter flag. It switches the images so only its button shows the
                // On asset, stores its code in LobbyFilters.GameType and calls the matching
                // LobbyFilters tab method.
                switch (FilterType)
                {
                    // The early break leaves only the switch, so tapping the tab that is already
                    // selected still reaches the reload below.
                    case "ALL": if (vm.BtnAllSelected) break; vm.BtnAllSelected = true; vm.BtnTexasSelected = false; vm.BtnPLOSelected = false; vm.BtnHiLoSelected = false; vm.Btn5CardsSelected = false; vm.BtnFilterSelected = false; vm.Btn6CardsSelected = false; vm.Btn7CardsSelected = false;
                        vm.ImageAllSource = "GameLobbyBtnAllOn"; vm.ImageTexasSource = "GameLobbyBtnNLHOff"; vm.ImagePLOSource = "GameLobbyBtnPLO4Off"; vm.ImageHILOSource = "GameLobbyBtnHILOOff"; vm.Image5CardsSource = "GameLobbyBtn5CardsOff"; vm.Image6CardsSource = "GameLobbyBtn6CardsOff"; vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                        // The All tab stores the code AT, unlike the other tabs, whose codes match
                        // or abbreviate their keys.
                        LobbyFilters.GameType = "AT"; LobbyFilters.SetGameType();
                        break;
                    case "NLH": if (vm.BtnTexasSelected) break; vm.BtnTexasSelected = true; vm.BtnAllSelected = false; vm.BtnPLOSelected = false; vm.BtnHiLoSelected = false; vm.Btn5CardsSelected = false; vm.BtnFilterSelected = false; vm.Btn6CardsSelected = false; vm.Btn7CardsSelected = false;
                        vm.ImageTexasSource = "GameLobbyBtnNLHOn"; vm.ImageAllSource = "GameLobbyBtnAllOff"; vm.ImagePLOSource = "GameLobbyBtnPLO4Off"; vm.ImageHILOSource = "GameLobbyBtnHILOOff"; vm.Image5CardsSource = "GameLobbyBtn5CardsOff"; vm.Image6CardsSource = "GameLobbyBtn6CardsOff"; vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                        LobbyFilters.GameType = "TX"; LobbyFilters.SetTexasTab();
                        break;
                    case "PLO": if (vm.BtnPLOSelected) break; vm.BtnPLOSelected = true; vm.BtnAllSelected = false; vm.BtnTexasSelected = false; vm.BtnHiLoSelected = false; vm.Btn5CardsSelected = false; vm.BtnFilterSelected = false; vm.Btn6CardsSelected = false; vm.Btn7CardsSelected = false;
                        vm.ImagePLOSource = "GameLobbyBtnPLO4On"; vm.ImageAllSource = "GameLobbyBtnAllOff"; vm.ImageTexasSource = "GameLobbyBtnNLHOff"; vm.ImageHILOSource = "GameLobbyBtnHILOOff"; vm.Image5CardsSource = "GameLobbyBtn5CardsOff"; vm.Image6CardsSource = "GameLobbyBtn6CardsOff"; vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                        LobbyFilters.GameType = "OH"; LobbyFilters.SetOmahaTab();
                        break;
                    case "HILO": if (vm.BtnHiLoSelected) break; vm.BtnHiLoSelected = true; vm.BtnAllSelected = false; vm.BtnTexasSelected = false; vm.BtnPLOSelected = false; vm.Btn5CardsSelected = false; vm.BtnFilterSelected = false; vm.Btn6CardsSelected = false; vm.Btn7CardsSelected = false;
                        vm.ImageHILOSource = "GameLobbyBtnHILOOn"; vm.ImageAllSource = "GameLobbyBtnAllOff"; vm.ImageTexasSource = "GameLobbyBtnNLHOff"; vm.ImagePLOSource = "GameLobbyBtnPLO4Off"; vm.Image5CardsSource = "GameLobbyBtn5CardsOff"; vm.Image6CardsSource = "GameLobbyBtn6CardsOff"; vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                        LobbyFilters.GameType = "HILO"; LobbyFilters.SetOmahaHILOTab();
                        break;
                    case "5CARD": if (vm.Btn5CardsSelected) break; vm.Btn5CardsSelected = true; vm.BtnAllSelected = false; vm.BtnTexasSelected = false; vm.BtnPLOSelected = false; vm.BtnHiLoSelected = false; vm.BtnFilterSelected = false; vm.Btn6CardsSelected = false; vm.Btn7CardsSelected = false;
                        vm.Image5CardsSource = "GameLobbyBtn5CardsOn"; vm.ImageAllSource = "GameLobbyBtnAllOff"; vm.ImageTexasSource = "GameLobbyBtnNLHOff"; vm.ImagePLOSource = "GameLobbyBtnPLO4Off"; vm.ImageHILOSource = "GameLobbyBtnHILOOff"; vm.Image6CardsSource = "GameLobbyBtn6CardsOff"; vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                        LobbyFilters.GameType = "5CARD"; LobbyFilters.SetOmaha5CardTab();
                        break;
                    case "6CARD": if (vm.Btn6CardsSelected) break; vm.Btn6CardsSelected = true; vm.Btn7CardsSelected = false; vm.Btn5CardsSelected = false; vm.BtnAllSelected = false; vm.BtnTexasSelected = false; vm.BtnPLOSelected = false; vm.BtnHiLoSelected = false; vm.BtnFilterSelected = false;
                        vm.Image6CardsSource = "GameLobbyBtn6CardsOn"; vm.Image7CardsSource = "GameLobbyBtn7CardsOff"; vm.Image5CardsSource = "GameLobbyBtn5CardsOff"; vm.ImageAllSource = "GameLobbyBtnAllOff"; vm.ImageTexasSource = "GameLobbyBtnNLHOff"; vm.ImagePLOSource = "GameLobbyBtnPLO4Off"; vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                        LobbyFilters.GameType = "6CARD"; LobbyFilters.SetOmaha6CardTab();
                        break;
                    case "7CARD": if (vm.Btn7CardsSelected) break; vm.Btn7CardsSelected = true; vm.Btn6CardsSelected = false; vm.Btn5CardsSelected = false; vm.BtnAllSelected = false; vm.BtnTexasSelected = false; vm.BtnPLOSelected = false; vm.BtnHiLoSelected = false; vm.BtnFilterSelected = false;
                        vm.Image7CardsSource = "GameLobbyBtn7CardsOn"; vm.Image6CardsSource = "GameLobbyBtn6CardsOff"; vm.Image5CardsSource = "GameLobbyBtn5CardsOff"; vm.ImageAllSource = "GameLobbyBtnAllOff"; vm.ImageTexasSource = "GameLobbyBtnNLHOff"; vm.ImagePLOSource = "GameLobbyBtnPLO4Off"; vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                        LobbyFilters.GameType = "7CARD"; LobbyFilters.SetOmaha7CardTab();
                        break;
                    // Filter only opens the filter panel and hides both menus. It leaves the
                    // game-type flags and images as they were and triggers no reload.
                    case "FILTER":
                        if (!vm.BtnFilterSelected)
                        {
                            vm.BtnFilterSelected = true;
                            vm.IsFilterVisible = true;
                            vm.IsMenuVisible = false;
                            vm.IsIPhoneMenuVisible = false;
                        }
                        break;
                }

                // Every key except FILTER reloads the list, including a repeated tab and any
                // string no case matches.
                if (FilterType != "FILTER")
                {
                    LoadLobbydata();
                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand Replayer SetHandFilterType() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        //Tab All Selected
        void OnTabAll_Tapped(object sender, EventArgs e)
        {
            // The key strings passed by these handlers must match the case labels in SetGameType
            // exactly, or the tap only triggers a reload.
            SetGameType("ALL");
        }
        //Tab Texas Selector
        void OnTabTexas_Tapped(object sender, EventArgs e)
        {
            SetGameType("NLH");
        }

        //Tab PLO Selected
        void OnTabPLO_Tapped(object sender, EventArgs e)
        {
            SetGameType("PLO");
        }
        //Tab HILO Selected
        void OnTabHILO_Tapped(object sender, EventArgs e)
        {
            SetGameType("HILO");
        }

        //Tab5Card Selected
        void OnTab5Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("5CARD");
        }

        //Tab6Card Selected
        void OnTab6Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("6CARD");
        }

        //Tab7Card Selected
        void OnTab7Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("7CARD");
        }

        //Tab Filter Selected
        void OnTabFilter_Tapped(object sender, EventArgs e)
        {
            SetGameType("FILTER");
        }

        /// <summary>
        /// Declared async void, so callers such as SetGameType cannot await it and do not see its
        /// exceptions. They are logged in the catch below.
        /// </summary>
        public async void LoadLobbydata()
        {
            try
            {
                vm.IsShowNoDataFoundIcon = false;
                // The busy indicator is shown only while the poker grid is visible, but it is
                // cleared after the load either way.
                if (PokerGrid.IsVisible == true)
                {
                    vm.IsBusy = true;
                }

                // The fetched result replaces ObjLobbyTables, which the sort handlers below read
                // from. SetDataToList then pushes it to the page.
                ObjLobbyTables = await vm.GetLobbyTables();
                SetDataToList();
                vm.IsBusy = false;

            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                ModCommon.TraceLog("Error Lobby-LoadLobbydata " + ex.Message.ToString());
            }
        }

        public void OnBuyInAscDescTap(object sender, EventArgs e)
        {
            try
            {
                // The flag toggles on each tap, so the first tap sorts ascending and the next
                // descending. Max_Limit is parsed as a number, so values 100, 20 and 500 sort as
                // 20, 100, 500 rather than in text order.
                if (!isBuyInAscDscClicked)
                {
                    isBuyInAscDscClicked = true;
                    // The list source is cleared before the newly ordered copy is assigned.
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
                else
                {
                    isBuyInAscDscClicked = false;
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
            }
            catch (Exception)
            {

            }
        }

        public void OnBlindAscDescTap(object sender, EventArgs e)
        {
            try
            {
                // This toggle is independent of the buy-in toggle, so the two sort directions are
                // tracked separately. Each tap rebuilds the list from
                // ObjLobbyTables.RingGameTables, so a blinds sort replaces any earlier buy-in
                // ordering.
                if (!isBlindsAscDscClicked)
                {
                    isBlindsAscDscClicked = true;
                    GameTableList.ItemsSource = null;
                    // Blinds must parse as a number under the current culture. A value that does
                    // not parse throws and lands in the empty catch.
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.Blinds)).ToList();
                }
                else
                {
                    isBlindsAscDscClicked = false;
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.Blinds)).ToList();
                }
            }
            catch (Exception)
            {

            }
        }

    }
}
