/*
 * Lets the player set an avatar either by tapping one of the default avatars or by taking or
 * picking a photo through a native image cropper. Both routes go through the single
 * ProfilePageViewModel instance: a tapped avatar's key is saved with SavePlayerAvatar, and a
 * photo's file bytes are sent with UploadProfileImage. Every route closes the popup through
 * ClosePopup. On iOS the popup closes before the cropper is shown. On Android it closes only after
 * the cropper call returns.
 */
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetPlayerAvatarPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public object objEmoji;
        /// <summary>
        /// Cleared in OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Serves as both the binding context and the target of avatar saves and photo uploads, so
        /// the page and its handlers share one view-model state.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        #region OnLoadingEvents
        public SetPlayerAvatarPopup()
        {

            // Set before InitializeComponent so the XAML bindings resolve against vm as soon as
            // they are created.
            BindingContext = vm;
            InitializeComponent();

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Rebuilt on every appearance from the shared default-avatar collection; ToList hands
            // the flow list its own snapshot of the items.
            DefaultAvatarList.FlowItemsSource = AnimationCLS.ObjDefaultAvatar.ToList();
            // Jumps back to the first item without animation, so a reopened popup does not keep
            // its old scroll position.
            DefaultAvatarList.FlowScrollTo(0, ScrollToPosition.Start, false);
        }
        #endregion

        #region CameraAndGallaryiconClickedEvents&Methods
        async void OnCameraIcon(object sender, EventArgs args)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    try
                    {
                        // On iOS the popup is dismissed before the camera is shown.
                        await ClosePopup();
                        using (var imgCropper = new NativeControls.ImageCropper())
                        {
                            await imgCropper.ShowCamera(this);
                            imgCropper.Success = (imageFile) =>
                            {
                                UploadPlayerAvatar(imageFile);
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        // The [INNER] tag separates failures in the iOS cropper flow from those
                        // caught by the outer handler.
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon[INNER] " + ex.Message + ex.StackTrace);
                    }
                }

                else if (Device.RuntimePlatform == Device.Android)
                {
                    // Platforms other than iOS and Android fall through and do nothing.
                    OpenCameraAndroid();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnCameraIcon " + ex.Message + ex.StackTrace);
            }
        }
        async void OnGallaryIcon(object sender, EventArgs args)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    try
                    {
                        await ClosePopup();
                        using (var imgCropper = new NativeControls.ImageCropper())
                        {
                            await imgCropper.ShowGallary(this);
                            imgCropper.Success = (imageFile) =>
                            {
                                UploadPlayerAvatar(imageFile);
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon[INNER] " + ex.Message + ex.StackTrace);
                    }
                }

                else if (Device.RuntimePlatform == Device.Android)
                {
                    OpenGalleryAndroid();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OnGallaryIcon " + ex.Message + ex.StackTrace);
            }
        }
        async void OpenCameraAndroid()
        {
            try
            {
                // Success is set in the initializer before ShowCamera runs, so the upload callback
                // is already attached when the cropper reports a file.
                await new NativeControls.ImageCropper()
                {
                    Success = (imageFile) =>
                    {
                        UploadPlayerAvatar(imageFile);
                    }
                }.ShowCamera(this);
                // Reached only if ShowCamera completes without throwing; on an exception the popup
                // stays open and the error is only logged.
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenCameraAndroid " + ex.Message + ex.StackTrace);
            }
        }
        async void OpenGalleryAndroid()
        {
            try
            {
                // Same pattern as the Android camera path, but it opens the gallery instead of the
                // camera.
                await new NativeControls.ImageCropper()
                {
                    Success = (imageFile) =>
                    {
                        UploadPlayerAvatar(imageFile);
                    }
                }.ShowGallary(this);
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-OpenGalleryAndroid " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// FileImage is a path to the chosen image, which is read whole into vm.ImageArray before
        /// the upload starts.
        /// </summary>
        public void UploadPlayerAvatar(string FileImage)
        {
            try
            {
                // The outer try only covers scheduling the work. Errors from the file read or the
                // upload surface inside the lambda, so the inner try is the one that logs them.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        vm.ImageArray = File.ReadAllBytes(FileImage);
                        await vm.UploadProfileImage();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar[INNER] " + ex.Message + ex.StackTrace);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-UploadPlayerAvatar " + ex.Message + ex.StackTrace);
            }
        }
        #endregion

        #region ClosePopupEvents&Methods
        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }
        async void Handle_DefaultAvatarItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Each tapped item must expose a Key member; if it does not, the runtime binder
                // throws, the catch logs the error and the popup stays open.
                dynamic EmojiItem = e.Item;
                vm.AvatarName = Convert.ToString(EmojiItem.Key);
                // The save is awaited before closing, so a failed save leaves the popup open.
                await vm.SavePlayerAvatar();
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-Handle_DefaultAvatarItemTapped " + ex.Message + ex.StackTrace);
            }
        }
        public async System.Threading.Tasks.Task ClosePopup()
        {
            try
            {
                // PopAllAsync removes every open popup, not only this one; the count check skips
                // the call when nothing is on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAllAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SetPlayerAvatarPopup-ClosePopup " + ex.Message + ex.StackTrace);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false tells Xamarin.Forms the page did not handle the back press, so the
            // default handling applies.
            return false;
        }
        #endregion
    }
}
