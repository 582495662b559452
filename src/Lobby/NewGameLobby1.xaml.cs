/*
 * Backs the game lobby page: it shows the ring game tables in one of two list controls and swaps
 * between them on a rotate gesture or a finished pinch. SetDataToList is the single place that
 * binds data, and it reads which list is visible to pick its target, so every layout change must
 * update visibility before calling it. The filter panel, the legend and the menus are driven
 * through flags on vm; closing the filter panel reloads lobby data. Opening a table and the
 * profile page run on the main thread, and a disposed flag makes disposal run once.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.Models;
using CallaLio.ViewModels.Lobby;

namespace CallaLio.Views.Lobby
{
    public partial class NewGameLobby : ContentPage,  IDisposable
    {
        /// <summary>
        /// Binds ObjLobbyTables.RingGameTables to whichever list is visible and clears the other,
        /// so only the shown layout holds items; if the lobby data or its table list is null, both
        /// lists are cleared and the no-data icon is shown. Setting the source to null before
        /// reassigning makes the assignment a change even when the same collection instance is
        /// given again.
        /// </summary>
        public void SetDataToList()
        {
            try
            {
                if (ObjLobbyTables != null)
                {
                    if (ObjLobbyTables.RingGameTables != null)
                    {
                        if (GameTableList.IsVisible == true)
                        {
                            GameTableList.ItemsSource = null;
                            GameTableList.ItemsSource = ObjLobbyTables.RingGameTables;
                            GameTableList2.FlowItemsSource = null;
                        }
                        else
                        {
                            GameTableList2.FlowItemsSource = null;
                            GameTableList2.FlowItemsSource = ObjLobbyTables.RingGameTables;

                            GameTableList.ItemsSource = null;
                        }
                        // The icon is hidden whenever the table list exists, even if that list has
                        // no items.
                        vm.IsShowNoDataFoundIcon = false;
                    }
                    else
                    {
                        GameTableList.ItemsSource = null;
                        GameTableList2.FlowItemsSource = null;
                        vm.IsShowNoDataFoundIcon = true;
                    }
                }
                else
                {
                    GameTableList.ItemsSource = null;
                    GameTableList2.FlowItemsSource = null;
                    vm.IsShowNoDataFoundIcon = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the lists keep whatever state they had reached.
                CallaLio.UtilityClasses.ModCommon.TraceLog("Error Lobby-SetDataToList " + ex.Message.ToString());
            }
        }

        #region Event Handler

        /// <summary>
        /// A rotate gesture on a cell toggles the layout in the same way as a finished pinch.
        /// </summary>
        private void Cell_Rotated(object sender, MR.Gestures.RotateEventArgs e)
        {
            ChangeGameTableStyle();
        }

        void ChangeGameTable_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            // Only the completed status toggles the layout; acting on each intermediate update
            // would flip it many times in one gesture.
            if (e.Status == GestureStatus.Completed)
            {
                ChangeGameTableStyle();

            }
        }
        /// <summary>
        /// Ignored while the filter panel is open. If neither list is visible, nothing is swapped
        /// but the data is still rebound.
        /// </summary>
        public void ChangeGameTableStyle()
        {
            try
            {
                if (vm.IsFilterVisible == false)
                {
                    if (GameTableList.IsVisible == true)
                    {
                        GameTableList.IsVisible = false;
                        GameTableList2.IsVisible = true;
                    }
                    else if (GameTableList2.IsVisible == true)
                    {
                        GameTableList2.IsVisible = false;
                        GameTableList.IsVisible = true;
                    }
                    // Must come after the visibility swap, because SetDataToList picks its target
                    // list from IsVisible.
                    SetDataToList();
                }

            }
            catch (Exception ex)
            {
                CallaLio.UtilityClasses.ModCommon.TraceLog("Error ChangeGameTableStyle " + ex.Message.ToString());
            }

        }
        /// <summary>
        /// A background tap closes the legend and, if the filter panel is open, closes it, applies
        /// the filters and then reloads the lobby data in that order.
        /// </summary>
        private void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (vm.IsLegendinfoVisible == true)
                {
                    vm.IsLegendinfoVisible = false;
                }
                if (vm.IsFilterVisible == true)
                {
                    vm.BtnFilterSelected = false;
                    vm.IsFilterVisible = false;
                    LobbyFilters.ApplyFilters();
                    LoadLobbydata();
                }
            }
            catch (Exception ex)
            {
                CallaLio.UtilityClasses.ModCommon.TraceLog("Error OnImageBGTap " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Toggles the filter panel: closing it reloads data and shows a toast, opening it hides
        /// both menus. Unlike OnImageBGTap, closing here does not call ApplyFilters.
        /// </summary>
        public void ItemClicked_Reset(object sender, EventArgs e)
        {
            try
            {
                if (vm.IsFilterVisible == true)
                {
                    vm.BtnFilterSelected = false;
                    vm.IsFilterVisible = false;
                    LoadLobbydata();
                    UtilityClasses.CustomToast.ShortMessage("Game lobby settings set successfully!!!");
                }
                else
                {
                    vm.IsFilterVisible = true;
                    vm.IsMenuVisible = false;
                    vm.IsIPhoneMenuVisible = false;
                }
            }
            catch (Exception ex)
            {
                CallaLio.UtilityClasses.ModCommon.TraceLog("Error ItemClicked_Reset" + ex.Message.ToString());
            }
        }

        public void OnMainLobbyItemClicked(string SomeData)
        {
        }

        #endregion

        public void OpenTableFromActive(object TableInfo)
        {
            try
            {
                // The work is queued on the main thread because it navigates and sends UI
                // messages; the outer catch only covers the queuing, while errors inside are
                // caught by the inner try.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        CallaLio.UtilityClasses.ModCommon.ImplemultiTable.NotifyMultiGameTableControl(TableInfo);
                        // When no game table is open yet, iOS first pops the top modal page and
                        // then the table view is requested through MessagingCenter.
                        if (!CallaLio.UtilityClasses.ModCommon.IsGameTableOpen)
                        {
                            if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                            {
                                if (Navigation.ModalStack.Count > 0)
                                {
                                    await Navigation.PopModalAsync();
                                }
                            }
                            MessagingCenter.Send(((CallaLio.App)(Xamarin.Forms.Application.Current)), "ShowTableGameTable", true);
                        }
                        // The loading page is removed on both the success and the error path, so
                        // it is not left on screen.
                        MessagingCenter.Send(((CallaLio.App)(Xamarin.Forms.Application.Current)), "RemoveGameLoadingPage");
                    }
                    catch (Exception ex)
                    {
                        MessagingCenter.Send(((CallaLio.App)(Xamarin.Forms.Application.Current)), "RemoveGameLoadingPage");
                        CallaLio.UtilityClasses.ModCommon.TraceLog("Error Lobby-OpenTableFromActive [INNER] " + ex.Message.ToString() + ex.StackTrace.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                CallaLio.UtilityClasses.ModCommon.TraceLog("Error Lobby-OpenTableFromActive " + ex.Message.ToString());
            }
        }


        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Skips the push when the top modal page is already the profile page, so
                    // repeated taps do not stack copies.
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CallaLio.Views.Profile.ProfilePage))
                    {
                        CallaLio.App.objMainUserViewModel.isBackBtnVisible = true;
                        Navigation.PushModalAsync(new CallaLio.Views.Profile.ProfilePage());
                    }
                });
            }
            catch (Exception ex)
            {
                CallaLio.UtilityClasses.ModCommon.TraceLog("Error GameLobby-OnNickname_Tapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The finalizer routes through the public Dispose, which runs Dispose(true).
        /// </summary>
        ~NewGameLobby()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running again after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A repeated call returns at once, so the handle is disposed at most once.
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
                // Free any other managed objects here. 
            }

            disposed = true;
        }


    }
}
