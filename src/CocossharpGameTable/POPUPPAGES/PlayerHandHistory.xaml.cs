/*
 * Shows a popup with a player's poker hand history, switching between a list of past hands and the
 * step-by-step detail of one hand. OnAppearing loads the list and, if it has entries, opens on the
 * detail view; tapping a list item calls OnHandTap, which fetches that hand from the web API (the
 * cash-game or tournament call, chosen by IsTourney) and fills the detail list. The two touch
 * handlers swap which view and which toggle image is visible. Closing clears both list sources and
 * raises PopupClose.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.GameTables;
using CallaLio.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        /// <summary>
        /// Raised from OnDisappearing, after both list sources have been cleared, so any close of
        /// the popup notifies the subscriber.
        /// </summary>
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        /// <summary>
        /// HandGameId and TourneyId are set by the caller as text and parsed with Convert.ToInt32
        /// when a hand is fetched.
        /// </summary>
        public string Blinds = "";
        public string HandGameId = "";
        public string TourneyId = "";
        /// <summary>
        /// Bound as the page's BindingContext; OnHandTap writes the current hand number and start
        /// date here for display.
        /// </summary>
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        public ObservableCollection<object> objHandHistoryList;
        public bool IsPageOpen = false;
        public bool IsTourney = false;
        HandHistoryDetails HandData;

        /// <summary>
        /// Wraps a zero pointer with ownsHandle false, so disposing it releases no operating-system
        /// handle.
        /// </summary>
        SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        bool disposed;

        #region BASE Method
        public PlayerHandHistory()
        {
            // Set before BindingContext and InitializeComponent so bound labels first show "0"
            // rather than an unset value.
            vm.HHCurentHandNo = "0";
            BindingContext = vm;
            InitializeComponent();

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                lblHandNumber.IsVisible = false;
                lblHandBlinds.IsVisible = false;
                lblTourId.IsVisible = false;
                LoadHandHistory();

                // Opens on the detail view only when the loaded list has entries; otherwise the
                // XAML's initial visibility stays.
                if (objHandHistoryList.Count > 0)
                {
                    OnClickReturnImage.IsVisible = false;
                    HandHistoryListGrid.IsVisible = false;
                    LastHandDetails.IsVisible = true;
                    OnClickHandHistoryImage.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnAppearing() {ex.Message} {ex.StackTrace}");
            }
        }
        public void ShowLoder(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    PageLoader.IsVisible = true;
                }
                else
                {
                    PageLoader.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Hand History-ShowLoder " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Shows the hand list and swaps the toggle image for the return image; OnClickReturn
        /// reverses all four visibility flags.
        /// </summary>
        private void OnClickHandHistory(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                LastHandDetails.IsVisible = false;
                HandHistoryListGrid.IsVisible = true;
                OnClickHandHistoryImage.IsVisible = false;
                OnClickReturnImage.IsVisible = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnClickHandHistory() {ex.Message} {ex.StackTrace}");
            }
        }
        private void OnClickReturn(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                LastHandDetails.IsVisible = true;
                OnClickHandHistoryImage.IsVisible = true;
                HandHistoryListGrid.IsVisible = false;
                OnClickReturnImage.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnClickReturn() {ex.Message} {ex.StackTrace}");
            }
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // Pops the topmost popup with animation and does not await it; the count check
                    // avoids popping an empty stack.
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnBtnClosePopup() {ex.Message} {ex.StackTrace}");
            }
        }

        private void HandHistoryListview_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Read dynamically so any item type with a HandNumber member works; a missing
                // member or a value that does not convert to int throws and is only logged.
                dynamic objTap = e.Item;
                int CurrentHandNo = Convert.ToInt32(objTap.HandNumber);
                OnHandTap(CurrentHandNo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History HandHistoryListview_ItemTapped() {ex.Message} {ex.StackTrace}");
            }
        }

        public async void OnHandTap(int CurrentHandNo)
        {
            try
            {
                // If an exception escapes below, the loader stays visible because ShowLoder(false)
                // is only reached on success.
                ShowLoder(true);

                if (!IsTourney)
                {
                    // Both fetch methods catch their own errors and return an empty
                    // HandHistoryDetails, so HandData is null here only if the response
                    // deserializes to null.
                    HandData = await GetHandData(CurrentHandNo);
                }
                else
                {
                    HandData = await GetTourneyHandData(CurrentHandNo);
                }

                if (HandData?.ObjGamestatus != null)
                {
                    // The detail list is replaced even when empty, clearing the previous hand's
                    // rows.
                    LastHandDetailsListView.ItemsSource = HandData.ObjGamestatus.ToList();

                    if (HandData.ObjGamestatus.Count > 0)
                    {
                        // The first entry whose ActionValues is empty supplies the TransDate shown
                        // as the hand's start date; e.g. entries with ActionValues "", "10", "20"
                        // give the first entry's date.
                        List<string> objHistory = HandData.ObjGamestatus.Where(x => x.ActionValues == "").Select(x => x.TransDate).ToList();

                        // Updated only when the hand has entries, so an empty result leaves the
                        // previous hand number displayed.
                        vm.HHCurentHandNo = CurrentHandNo.ToString();
                        if (objHistory.Count > 0)
                            vm.HHCurentHandStartDate = objHistory[0].ToString();
                    }
                }

                // Always returns to the detail view after a fetch, even when no data came back.
                LastHandDetails.IsVisible = true;
                HandHistoryListGrid.IsVisible = false;
                OnClickHandHistoryImage.IsVisible = true;
                OnClickReturnImage.IsVisible = false;

                ShowLoder(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnHandTap() {ex.Message} {ex.StackTrace}");
            }
        }

        private async Task<HandHistoryDetails> GetHandData(int HandNumber)
        {
            // Returned as-is when parsing or the call fails, so callers get an empty object rather
            // than an exception.
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                HandHistoryFilter objData = new HandHistoryFilter()
                {
                    HandId = HandNumber,
                    GameId = Convert.ToInt32(HandGameId)
                };

                string Response = await WebServiceCall.GetDataFromAPI("GetHandDetailsData", objData);
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(Response);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistory-GetHandData " + ex.Message.ToString());
            }
            return ObjHandData;
        }
        /// <summary>
        /// Same as GetHandData but also sends the parsed TourneyId and calls the tournament
        /// endpoint.
        /// </summary>
        private async Task<HandHistoryDetails> GetTourneyHandData(int HandNumber)
        {
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                HandHistoryFilter objData = new HandHistoryFilter()
                {
                    HandId = HandNumber,
                    GameId = Convert.ToInt32(HandGameId),
                    TournamentId = Convert.ToInt32(TourneyId)
                };

                string Response = await WebServiceCall.GetDataFromAPI("GetTourneyHandDetailsData", objData);
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(Response);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistory-GetTourneyHandData " + ex.Message.ToString());
            }
            return ObjHandData;
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();

                IsPageOpen = false;
                // Clearing both sources lets the lists drop their items while the popup is closed;
                // they are refilled when it next appears or a hand is tapped.
                LastHandDetailsListView.ItemsSource = null;
                HandHistoryListview.ItemsSource = null;
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnDisappearing() {ex.Message} {ex.StackTrace}");
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press to the default handling instead of consuming
            // it here.
            return false;
        }
        #endregion
        /// <summary>
        /// The finalizer goes through the public Dispose, which suppresses further finalization.
        /// </summary>
        ~PlayerHandHistory()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing; the handle is disposed only when
        /// called with disposing true, not from a finalizer-only path.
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
    }
}
