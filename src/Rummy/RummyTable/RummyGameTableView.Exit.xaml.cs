/*
 * Handles leaving a rummy table and releasing the page's resources. ReleaseGameTableMemory
 * detaches the page from its view-model events and popups, then disposes the page. OnCloseClicked
 * decides how to leave: a seated player gets the exit popup, and anyone else goes straight to
 * OnExitTable. OnExitTable clears pending work, tells the servers and other pages about the exit,
 * and switches the screen back to portrait. The remaining handlers send MessagingCenter messages
 * to the App, and the Dispose members follow the standard disposed-flag pattern.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels;
using CallaLio.ViewModels.RummyGameTable;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using CallaLio.Views.Rummy.SubView;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using CallaLio.Views.Chat;
using CallaLio.Views.GameTables;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class RummyGameTableView : ContentPage, IDisposable
    {
        /// <summary>
        /// Sets IsReleaseMemory first, then detaches the four view-model update handlers. Each
        /// popup that exists is disposed and its field set to null, so a later call skips popups
        /// that are already released. It ends by calling Dispose. Any exception is logged and
        /// swallowed, so a failure partway leaves the popups after it in place.
        /// </summary>
        public void ReleaseGameTableMemory()
        {
            try
            {
                IsReleaseMemory = true;
                // Removing these handlers drops the view model's references to this page, so later
                // table updates no longer reach it.
                ObjGameTablesViewModel.UpdateGameTable -= ObjGameTablesViewModel_UpdateGameTable;
                ObjGameTablesViewModel.UpdateGameTableMove -= ObjGameTablesViewModel_UpdateGameTableMove;
                ObjGameTablesViewModel.UpdateGameTableAllCommands -= ObjBaseGameTableAllCommandAction_UpdatePlayerControl;
                ObjGameTablesViewModel.UpdateGameTablePlayerCommands -= ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl;
                if (this.ObjChatBox != null)
                {
                    this.ObjChatBox.ChatCommand -= SendChatToServer;
                    this.ObjChatBox.Dispose();
                    this.ObjChatBox = null;
                }
                if (this.ObjShowOwnProfileData != null)
                {
                    this.ObjShowOwnProfileData.PopupCommand -= delegate (string[] obj)
                    {
                        return All_PopupCommand(obj);
                    };
                    this.ObjShowOwnProfileData.Dispose();
                    this.ObjShowOwnProfileData = null;
                }
                if (this.ObjShowOtherProfileData != null)
                {
                    this.ObjShowOtherProfileData.PopupCommand -= delegate (string[] obj)
                    {
                        return All_PopupCommand(obj);
                    };
                    this.ObjShowOtherProfileData.Dispose();
                    this.ObjShowOtherProfileData = null;
                }
                // The table info popup has no command handler removed here; it is only disposed
                // and cleared.
                if (this.ObjgameTableInfoPopup != null)
                {
                    this.ObjgameTableInfoPopup.Dispose();
                    this.ObjgameTableInfoPopup = null;
                }
                if (this.ObjTableExitPopup != null)
                {
                    this.ObjTableExitPopup.PopupCommand -= delegate (string[] obj)
                    {
                        return All_PopupCommand(obj);
                    };
                    this.ObjTableExitPopup.Dispose();
                    this.ObjTableExitPopup = null;
                }
                if (this.ObjTableCreditForm != null)
                {
                    this.ObjTableCreditForm.PopupCommand -= delegate (string[] obj)
                    {
                        return All_PopupCommand(obj);
                    };
                    this.ObjTableCreditForm.Dispose();
                    this.ObjTableCreditForm = null;
                }
                if (this.ShowHostPrivilege != null)
                {
                    this.ShowHostPrivilege.PopupCommand -= delegate (string[] obj)
                    {
                        return All_PopupCommand(obj);
                    };
                    this.ShowHostPrivilege.Dispose();
                    this.ShowHostPrivilege = null;
                }
                // Runs Dispose(true) and suppresses the finalizer for this page.
                Dispose();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("GameTable ReleaseGameTableMemory" + ex.Message);
            }
        }
        //Close Click
        private async void OnCloseClicked()
        {
            try
            {
                // A positive seat number leads to the confirmation popup; zero or below exits at
                // once.
                if (ObjGameTablesViewModel.MySeatNo > 0)
                {
                    // The IsPageOpen check blocks a second push while the popup is showing. It is
                    // set before the await, so a repeat click during PushAsync is also blocked.
                    if (ModCommon.IsGameTableOpen && !ObjTableExitPopup.IsPageOpen)
                    {
                        // IsInGame is true only when the first card slot holds a real card,
                        // neither null nor the blank image. For example, a seated player whose
                        // slot shows BLANKIMAGE gets false.
                        ObjTableExitPopup.IsInGame = ObjPlayerCards.PlayerCard1 != GameTableCard.BLANKIMAGE && ObjPlayerCards.PlayerCard1 != null;
                        ObjTableExitPopup.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjTableExitPopup);
                    }
                }
                else
                {
                    // Passing true makes OnExitTable also send the CloseTab message.
                    OnExitTable(true);
                    App.PlayerCardsList.FirstOrDefault(x => x.IsIndexHighlight = true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("GameTable OnCloseClicked" + ex.Message);
            }
        }
        /// <summary>
        /// Runs three separately guarded stages, so a failure in one, such as a socket send, still
        /// lets the later stages run. Each failure is logged with its stage label.
        /// </summary>
        public async void OnExitTable(bool FromTable)
        {
            try
            {
                // Marks the table as closing and throws away any queued table messages before any
                // exit command is sent.
                ObjGameTablesViewModel.isCloseApplication = true;
                await ObjGameTablesViewModel.SetAnimationDuration(true);
                ObjGameTablesViewModel.MessageQueue.Clear();
                try
                {
                    if (ObjPlayerCards != null)
                    {
                        // Removes this page's cards from the shared App list only when they are in
                        // it; otherwise the list is left unchanged.
                        if (App.PlayerCardsList.Contains(ObjPlayerCards))
                        {
                            App.PlayerCardsList.Remove(ObjPlayerCards);
                        }
                    }
                    MessagingCenter.Send((App)Application.Current, "ChangeTopHeader");
                    // Builds the text LOGGEDOUTPLAYER, a pipe, the user's email and a trailing
                    // '!'. It is sent only when the table socket and its SendCommand exist;
                    // otherwise nothing is sent.
                    if (ObjGameTablesViewModel.objAsyncSocketClient != null && ObjGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                    {
                        ObjGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("LOGGEDOUTPLAYER|{0}!", App.objMainUserViewModel.UserEmail));
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error OnExitTable Catch 1 " + ex.Message.ToString() + ex.StackTrace);
                }
                try
                {
                    // CloseTab carries the table ID as a string, and the tourney and non-tourney
                    // branches send the same message.
                    if (FromTable)
                    {
                        if (!IsTourney)
                            MessagingCenter.Send((App)Application.Current, "CloseTab", ObjGameTablesViewModel.TableID.ToString());
                        else
                            MessagingCenter.Send((App)Application.Current, "CloseTab", ObjGameTablesViewModel.TableID.ToString());
                    }
                    // CREDITINFO goes over the main user socket, not the table socket used for the
                    // logout command.
                    if (App.objMainUserViewModel.objAsyncSocketClient != null && App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                    {
                        App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO!"));
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error OnExitTable Catch 2 " + ex.Message.ToString() + ex.StackTrace);
                }
                try
                {
                    // The orientation change runs later on the UI thread. The outer try only
                    // covers scheduling it, so the lambda has its own catch for the Portrait call.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            DependencyService.Get<IOrientationService>().Portrait();
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error OnExitTable OpenHomePage " + ex.Message.ToString() + ex.StackTrace);
                        }
                    });
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error OnExitTable OpenHomePage " + ex.Message.ToString() + ex.StackTrace);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnExitTable Catch Main " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        //Go to LobbyView
        private void LobbyClicked(object sender, EventArgs args)
        {
            try
            {
                // Both branches send ShowTableGameTable with false, and any exception is ignored
                // without logging.
                if (ObjGameTablesViewModel.MySeatNo > 0)
                {
                    MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", false);
                }
                else
                {
                    MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", false);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Passes the table ID to the App through the CardTabInfo message and logs any failure with
        /// its stack trace.
        /// </summary>
        private void TabCardCommand(string TableID)
        {
            try
            {
                MessagingCenter.Send((App)Application.Current, "CardTabInfo", TableID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("GameTable - TabCardCommand {0} {1}", ex.Message, ex.StackTrace));
            }
        }
        #region DISPOSE
        /// <summary>
        /// When the finalizer runs, it calls the public Dispose.
        /// </summary>
        ~RummyGameTableView() => Dispose();
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The disposed flag makes repeat calls do nothing. The handle is disposed only when
        /// disposing is true, which is the call that comes from the public Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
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
