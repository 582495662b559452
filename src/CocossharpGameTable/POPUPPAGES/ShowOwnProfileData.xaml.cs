/*
 * A popup page that shows the signed-in player's name and ID, lists that player's own emoji for
 * sending, and opens an avatar popup when the profile is tapped. On appearing, it copies
 * PlayerName and PlayerID into the view model and binds the emoji list from
 * AnimationCLS.objOwnEmojiSpriteBtn. It then scrolls the list to the top and starts an async
 * profile fetch for the main user. Tapping an emoji raises PopupCommand, then PopupClose, then
 * pops the top popup; the close button does only the last two steps.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.GameTables;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOwnProfileData : PopupPage, IDisposable
    {
        public dynamic objEmoji;
        public dynamic PlayerName;
        public dynamic PlayerID;
        public dynamic EmojiLeft;
        public dynamic TimeBankLeft;
        /// <summary>
        /// Only cleared here, in OnDisappearing; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen;
        private ProfileDataOnTable ObjProfileData;
        private SetPlayerAvatarPopup ObjSetPlayerAvatarPopup;
        private bool disposed;

        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;

        private GameTablePopupViewModel vm = new GameTablePopupViewModel();
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        public ShowOwnProfileData()
        {
            try
            {
                BindingContext = vm;
                InitializeComponent();
                // Created once and reused, so its IsPageOpen flag persists between taps and blocks
                // duplicate pushes.
                ObjSetPlayerAvatarPopup = new SetPlayerAvatarPopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup ShowOwnEmojiPopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Being async void, callers cannot await it, so ObjProfileData is filled some time after
        /// OnAppearing returns, and any failure is swallowed.
        /// </summary>
        public async void GetProfileData()
        {
            try
            {
                ObjProfileData = await vm.GetProfileDataOnTable(App.objMainUserViewModel.UserId);
            }
            catch (Exception)
            {
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // PlayerName and PlayerID are read from public fields here, so they must be
                // assigned before the page appears.
                GetUserProfile();
                OwnEmojiItemList.FlowItemsSource = AnimationCLS.objOwnEmojiSpriteBtn.ToList();
                // Jumps to the first item without animation, so a reopened popup starts at the top
                // of the list.
                OwnEmojiItemList.FlowScrollTo(0, ScrollToPosition.Start, false);
                GetProfileData();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnAppearing " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        public async void GetUserProfile()
        {
            try
            {
                vm.lblUserName = PlayerName;
                vm.lblUserId = PlayerID;
            }
            catch (Exception)
            {
            }
        }

        private void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                dynamic item = e.Item;
                // The command array is "EMOJI", objEmoji as text, the tapped item's Key, and
                // "ISOWNEMOJI". Key is bound at runtime through dynamic, so an item without it
                // throws, and the catch below logs the error.
                PopupCommand?.Invoke(new string[] { "EMOJI", Convert.ToString(objEmoji), Convert.ToString(item.Key), "ISOWNEMOJI" });
                PopupClose?.Invoke();
                // Checking the count avoids popping an empty stack; the pop is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup Handle_EmojiItemTapped " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private void OnProfileClick(object sender, EventArgs args)
        {
            try
            {
                // Play-money users never get the avatar popup. The flag is set before the push, so
                // a second tap during the push is ignored.
                if (!ModCommon.IsPlayMoneyUser && !ObjSetPlayerAvatarPopup.IsPageOpen)
                {
                    ObjSetPlayerAvatarPopup.IsPageOpen = true;
                    PopupNavigation.Instance.PushAsync(ObjSetPlayerAvatarPopup, true);
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled, so the default handling applies.
            return false;
        }

        ~ShowOwnProfileData()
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
            // The disposed flag makes repeated calls no-ops.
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
