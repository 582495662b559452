/*
 * Binds the lobby's tournament table collection to one of two alternative list views and drives
 * the filter panel, loading indicator and disposal around it. SetDataToList fills whichever of
 * TourneyList1 or TourneyList2 is visible and clears the other, so only one view holds the data at
 * a time. ChangeGameTableStyle, reached from a rotate gesture on a cell, swaps which list is
 * visible and then rebinds through SetDataToList. The filter button and reset handler both toggle
 * the filter panel and, when closing it, call LoadLobbydata. Each handler logs exceptions through
 * ModCommon.TraceLog instead of letting them escape.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using MR.Gestures;
using System;
using Xamarin.Forms;

namespace CallaLio.Views.Lobby
{
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// The target control is chosen by TourneyList1.IsVisible, so any code that swaps
        /// visibility must call this afterwards. A null ObjLobbyTables or a null MTTGameTables
        /// clears both lists and shows the no-data image.
        /// </summary>
        public void SetDataToList()
        {
            try
            {
                if (ObjLobbyTables != null)
                {
                    if (ObjLobbyTables.MTTGameTables != null)
                    {
                        if (TourneyList1.IsVisible)
                        {
                            this.TourneyList1.ItemsSource = ObjLobbyTables.MTTGameTables;
                            // Detaching the collection from the hidden list keeps it bound to a
                            // single view at a time.
                            this.TourneyList2.FlowItemsSource = null;
                        }
                        else
                        {
                            this.TourneyList2.FlowItemsSource = ObjLobbyTables.MTTGameTables;
                            this.TourneyList1.ItemsSource = null;
                        }
                        ImgNoDataFound.IsVisible = false;
                    }
                    else
                    {
                        this.TourneyList1.ItemsSource = null;
                        this.TourneyList2.FlowItemsSource = null;
                        ImgNoDataFound.IsVisible = true;
                    }
                }
                else
                {
                    this.TourneyList1.ItemsSource = null;
                    this.TourneyList2.FlowItemsSource = null;
                    ImgNoDataFound.IsVisible = true;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-SetDataToList " + Ex.Message);
            }
        }

        /// <summary>
        /// IsShow = True-Show loader ; and 
        /// False-Hide loader
        /// </summary>
        /// <param name="IsShow"></param>
        public void ShowLoder(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    // The indicator starts running before it becomes visible, and on hide it is
                    // hidden before it stops, so it is never shown while idle.
                    ActPageLoder.IsRunning = true;
                    ActPageLoder.IsVisible = true;
                }
                else
                {
                    ActPageLoder.IsVisible = false;
                    ActPageLoder.IsRunning = false;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-ShowLoder " + Ex.Message);
            }
        }

        private void OnBtnTourneyFilter_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (TourneyFilterOption.IsVisible)
                {
                    // Closing the panel commits the chosen filters with ApplyFilters before
                    // LoadLobbydata reloads. Opening it only shows the panel.
                    TourneyFilterOption.IsVisible = false;
                    TournamentFilters.ApplyFilters();
                    LoadLobbydata();
                }
                else
                {
                    TourneyFilterOption.IsVisible = true;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-OnBtnTourneyFilter_Tapped " + Ex.Message);
            }
        }

        public void ItemClicked_Reset(object sender, EventArgs e)
        {
            try
            {
                if (TourneyFilterOption.IsVisible)
                {
                    // Unlike the filter button, closing the panel here reloads without calling
                    // ApplyFilters, then confirms with a short toast.
                    TourneyFilterOption.IsVisible = false;
                    LoadLobbydata();
                    CustomToast.ShortMessage("Tournament settings set successfully!!!");
                }
                else
                {
                    TourneyFilterOption.IsVisible = true;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-ItemClicked_Reset " + Ex.Message);
            }
        }

        private void Cell_Rotated(object sender, RotateEventArgs e)
        {
            ChangeGameTableStyle();
        }

        public void ChangeGameTableStyle()
        {
            try
            {
                // While the filter panel is open, the layout is left unchanged and the lists are
                // not rebound.
                if (!TourneyFilterOption.IsVisible)
                {
                    if (TourneyList1.IsVisible)
                    {
                        TourneyList1.IsVisible = false;
                        TourneyList2.IsVisible = true;
                    }
                    else if (TourneyList2.IsVisible)
                    {
                        TourneyList2.IsVisible = false;
                        TourneyList1.IsVisible = true;
                    }
                    // If neither list was visible, no swap happens but this still rebinds. With
                    // TourneyList1 hidden, that rebinding targets TourneyList2.
                    SetDataToList();
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error ChangeGameTableStyle " + Ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Sends the SETPROFILEPAGE message with the current application, cast to App, as
                // sender. Only subscribers registered for that message and that sender type
                // receive it.
                MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "SETPROFILEPAGE");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Tourney-OnNickname_Tapped " + Ex.Message);
            }
        }

        ~NewTourneyLobby()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag turns repeated calls into no-ops, so handle is disposed at most
            // once.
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
