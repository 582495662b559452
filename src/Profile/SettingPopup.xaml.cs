/*
 * Opens the other settings pages from this popup and closes it. Each row handler builds a new page
 * and passes it to Open, which pushes it onto the Rg.Plugins.Popup stack above this one. A failed
 * push is logged, not thrown. Closing, by button or by touch, removes this page only while it is
 * still on that stack.
 */
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Profile
{
    /// <summary>
    /// The settings hub of the lobby menu: each row pushes its settings popup on top of it, and
    /// that popup's Back or Save comes back here.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPopup : PopupPage
    {
        public SettingPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This is async void, so the try below is the only place a failed push can be caught. Each
        /// row handler passes in a newly built page.
        /// </summary>
        async void Open(PopupPage page)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(page);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SettingPopup-Open " + ex.Message);
            }
        }

        void OnGeneralSettingClick(object sender, EventArgs args) => Open(new GeneralSettingPopupPage());
        void OnSoundSettingClick(object sender, EventArgs args) => Open(new SoundSettingPopupPage());
        void OnThemeSettingClick(object sender, EventArgs args) => Open(new ThemeSettingPopupPage());
        void OnChatSettingClick(object sender, EventArgs args) => Open(new ChatSettingPopup());
        void OnSwitchUserClick(object sender, EventArgs args) => Open(new SwitchAccountPopup("SETTINGS"));

        void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args) => OnBtnClosePopup(sender, args);

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // A second close, or one after the page was already removed elsewhere, finds the
                // page off the stack and does nothing.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SettingPopup-OnBtnClosePopup " + ex.Message);
            }
        }
    }
}
