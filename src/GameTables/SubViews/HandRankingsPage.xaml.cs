/*
 * Shows the hand rankings in a popup page bound to its own view model. Each time the popup appears
 * it asks that view model to load the rankings list. The close button removes the topmost popup
 * from the shared popup stack, and disappearing clears IsPageOpen.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.GameTables;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HandRankingsPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        public bool IsPageOpen = false;
        public HandRankingsPage()
        {
            InitializeComponent();
            BindingContext = vm;
        }

        #region ----------------- Click -----------------

        /// <summary>
        /// Close Popup Button Click
        /// </summary>
        public void OnBtnClosePopup(object sender, EventArgs args)
        {
            // The count check stops PopAsync from running on an empty stack. The task it returns
            // is not awaited, so only exceptions thrown synchronously reach this catch.
            try
            {
                // Close if Any Popup is Open
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandRankingsPage ClosePopup " + ex.Message + ex.StackTrace);
            }            
        }

#endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The list reloads on every appearance, not only the first.
            vm.GetHandRankingsList();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
