/*
 * Shows a popup for either an app update or maintenance, chosen by the string passed to the
 * constructor, which sets the message and which controls are visible. The update handler opens a
 * download link: on Android it also logs out, unsubscribes, queues an app close and closes the
 * socket, while on iOS it only opens the store link. The maintenance handler runs the same
 * logout-and-close sequence without opening a link. The progress and download handlers update the
 * bar, the percentage label and the update button's enabled state.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;

namespace CallaLio.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppVersion : PopupPage
    {
        /// <summary>
        /// Fetched only when not running on iOS, so it stays null there.
        /// </summary>
        IDownloader downloader;
        /// <summary>
        /// Like the downloader, this is set only off iOS, so on iOS it keeps the empty string.
        /// </summary>
        string FromCall = "";
        bool IsDownloadComplete;
        int Percentage = 0;
        /// <summary>
        /// CallFrom is compared exactly with "UPDATE" and "MAINTANANCE"; any other value leaves
        /// every control as the XAML defines it.
        /// </summary>
        public UpdateAppVersion(string CallFrom)
        {
            if (Device.RuntimePlatform != Device.iOS)
            {
                downloader = DependencyService.Get<IDownloader>(DependencyFetchTarget.GlobalInstance);
                FromCall = CallFrom;
            }
            // Must run before the label, image and progress bar fields are touched, since they are
            // assigned by this call.
            InitializeComponent();
            if (CallFrom == "UPDATE")
            {
                if (Device.RuntimePlatform != Device.iOS)
                {
                    lblMessage.Text = "CallaLio has a new version,Please update it!";
                    ImgUpdate.IsVisible = true;
                    DownloadProgressBar.IsVisible = true;
                    lblPercentage.IsVisible = true;
                }
                else
                {
                    // On iOS the update message and button appear only when IsIOSApproved is set,
                    // and the progress bar and percentage label are never shown.
                    if (ModCommon.IsIOSApproved)
                    {
                        lblMessage.Text = "CallaLio has a new version,Please update it!";
                        ImgUpdate.IsVisible = true;
                    }
                }

            }
            else if (CallFrom == "MAINTANANCE")
            {
                lblMessage.Text = "CallaLio is under maintanance!";
                ImgMaintanance.IsVisible = true;
            }
        }
        async void OnBtnUpdatePopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ShowActivityIndicator(true);
                // The button stays disabled until ShowActivityIndicator(false) is called.
                ImgUpdate.IsEnabled = false;
                if (Device.RuntimePlatform == "Android")
                {
                    // The APK address is UpdateURL with "/CallaLio.apk" appended.
                    Uri uri = new Uri(ModCommon.UpdateURL + "/CallaLio.apk");
                    openURL(uri.ToString());
                    // Logout errors are only logged, so the app is still closed and the socket
                    // still shut even if logout fails.
                    try
                    {
                        await App.objMainUserViewModel.SendLogout();
                        ModCommon.UnsubscribeMessage();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog(String.Format("ERROR UpdateAppVersion OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                    }
                    // The close is only queued for the main thread, so CloseSocketConnection below
                    // runs right after queuing and may finish before the app closes.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ICloseApplication LocalNotification;
                        LocalNotification = DependencyService.Get<ICloseApplication>(DependencyFetchTarget.GlobalInstance);

                        if (LocalNotification != null)
                        {
                            LocalNotification.closeApplication();
                        }
                    });
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    Uri uri = new Uri(ModCommon.IOSDownloadLink);
                    openURL(uri.ToString());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Runs the same shutdown sequence as the Android update path, but opens no link first.
        /// </summary>
        async void OnBtnMaintanance(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                try
                {
                    // As on the update path, logout is awaited, so the close is queued only
                    // after logout completes or throws.
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(String.Format("ERROR UpdateAppVersion OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    ICloseApplication LocalNotification;
                    LocalNotification = DependencyService.Get<ICloseApplication>(DependencyFetchTarget.GlobalInstance);

                    if (LocalNotification != null)
                    {
                        LocalNotification.closeApplication();
                    }
                });
                App.objMainUserViewModel.CloseSocketConnection();

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }
        void OnBtnCanclePopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Popping only when the stack holds a page avoids popping from an empty popup
                // stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {

                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnCanclePopup" + ex.Message.ToString());
            }

        }
        /// <summary>
        /// Exceptions are swallowed here, so the caller continues to logout and close even if the
        /// link could not be opened.
        /// </summary>
        void openURL(string url)
        {
            try
            {
                Device.OpenUri(new Uri(url));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Returning true consumes the hardware back button, so the popup cannot be dismissed that
        /// way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Both outcomes re-enable the update button; FileSaved does not change what happens.
        /// </summary>
        private void OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            if (e.FileSaved)
            {

                ShowActivityIndicator(false);

            }
            else
            {
                ShowActivityIndicator(false);
            }
        }

        private void OnProgressValueChanged(object sender, ProgressEventArgs e)
        {
            try
            {
                DownloadProgressBar.Progress = e.ProgressP;
                // For example, ProgressP 0.456 gives 45.6, which Convert.ToInt32 rounds to 46;
                // 0.999 gives 99.9, which rounds to 100 and takes the completion branch.
                Percentage = Convert.ToInt32(e.ProgressP * 100);
                if (Percentage >= 100)
                {
                    ImgUpdate.IsVisible = false;
                    IsDownloadComplete = true;
                    // Clamps any value above 100, so the label never shows more than "100 %".
                    Percentage = 100;
                }
                lblPercentage.Text = Percentage.ToString() + " %";
            }
            catch (Exception)
            {

            }
        }
        public void ShowActivityIndicator(bool IsShow)
        {
            try
            {
                // Only hiding has an effect, by re-enabling the update button; passing true
                // changes nothing.
                if (!IsShow)
                {

                    ImgUpdate.IsEnabled = true;

                }
            }
            catch (Exception)
            {
            }
        }
    }
}
