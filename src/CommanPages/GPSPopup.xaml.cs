/*
 * Shows a popup that asks the user either to grant location permission or to switch on the
 * device's location service, depending on the first constructor flag. Allowing gets a platform GPS
 * service from DependencyService, enables GPS on every platform except iOS, and closes the popup.
 * Declining in location mode, or closing the popup, shows a toast and closes it. In those cases,
 * when the second flag is set, it also raises OnGpsDisallowClicked with "SITOUT" for a subscriber
 * to act on. Declining in permission mode opens the app's settings instead.
 */
using System;
using TouchEffect;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.Models;

namespace CallaLio.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GPSPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public event GpsDisallowClickEvent OnGpsDisallowClicked;

        /// <summary>
        /// Picks which views the popup shows, and whether declining opens settings or shows the
        /// toast.
        /// </summary>
        public bool iFromPermission;
        /// <summary>
        /// When true, each decline or close in location mode raises OnGpsDisallowClicked with
        /// "SITOUT".
        /// </summary>
        public bool isPlayerSited;
        public GPSPopup(bool iFromPermission, bool isPlayerSited)
        {
            InitializeComponent();
            this.iFromPermission = iFromPermission;
            this.isPlayerSited = isPlayerSited;
            // Exactly one pair of views is visible: passing true shows Permissionbutton and
            // Permissonbody and hides the two location views.
            if (iFromPermission)
            {
                Permissionbutton.IsVisible = true;
                Permissonbody.IsVisible = true;
                Locationbody.IsVisible = false;
                Locationbutton.IsVisible = false;
            }
            else
            {
                Permissionbutton.IsVisible = false;
                Permissonbody.IsVisible = false;
                Locationbody.IsVisible = true;
                Locationbutton.IsVisible = true;
            }
        }

        void AllowedEvent(object sender, EventArgs args)
        {
            var gpsPermissionObj = DependencyService.Get<IGPSPermission>();
            // On iOS nothing is enabled and the popup just closes.
            if (!(Device.RuntimePlatform == Device.iOS))
            {
                gpsPermissionObj.EnableGPS();
            }
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        void DontAllowEvent(object sender, EventArgs args)
        {
            // In permission mode declining only opens settings, with no event and no toast.
            if (iFromPermission)
            {
                OpenAppSettings();
            }
            else {
                if (isPlayerSited)
                {
                    OnGpsDisallowClicked.Invoke("SITOUT");
                }
                
                UtilityClasses.CustomToast.LongMessage("Need GPS Service To Play on this table");
            }
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);            
        }

        /// <summary>
        /// Android and iOS open the same settings screen, and other platforms do nothing.
        /// </summary>
        void OpenAppSettings()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    Xamarin.Essentials.AppInfo.ShowSettingsUI();
                    break;
                case Device.iOS:
                    Xamarin.Essentials.AppInfo.ShowSettingsUI();
                    break;
            }
        }

        /// <summary>
        /// This overload handles the TouchView gesture and the next one a standard event, and both
        /// act like declining in location mode.
        /// </summary>
        void OnBtnClosePopup(TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            if (isPlayerSited)
            {
                OnGpsDisallowClicked.Invoke("SITOUT");
            }
            UtilityClasses.CustomToast.LongMessage("Need GPS Service To Play on this table");
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (isPlayerSited)
            {
                OnGpsDisallowClicked.Invoke("SITOUT");
            }
            UtilityClasses.CustomToast.LongMessage("Need GPS Service To Play on this table");
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }
    }
}
