/*
 * A settings popup that shows four on/off options, each drawn as two overlaid views, where the
 * view with the "1" suffix at full opacity means on. OnAppearing copies the stored values from
 * SettingsImplementationChanges into the page's view model and sets the opacities. Each click
 * handler decides the new state from the current opacity and updates the view model. Nothing is
 * written back until SaveGeneralSetting runs, either from the save touch or from reset; cancel,
 * close and dismissing the page leave the stored values as they were.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using CallaLio.ViewModels.Profile;
using CallaLio.UtilityClasses;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Profile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GeneralSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
	{
		/// <summary>
		/// One view model per page instance, also used as the binding context. It holds the pending
		/// choices between OnAppearing and a save.
		/// </summary>
		ProfilePageViewModel vm = new ProfilePageViewModel();
		public bool IsPageOpen = false;
        public GeneralSettingPopupPage ()
		{
			// The binding context is set before InitializeComponent, so XAML bindings resolve
			// against this view model as soon as they are created.
			BindingContext = vm;
			InitializeComponent ();
			CloseWhenBackgroundIsClicked = false;
			HasKeyboardOffset = false;
			// An alpha of 153 out of 255 gives a backdrop about 60% opaque.
			BackgroundColor = Color.FromRgba(7, 8, 10, 153);
			// Both scale values are 1.0, so the popup does not grow or shrink. It only moves from
			// and to the centre over 200 ms while the background animates.
			Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation
			{
				PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center,
				PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center,
				ScaleIn = 1.0,
				ScaleOut = 1.0,
				DurationIn = 200,
				DurationOut = 200,
				EasingIn = Easing.SinOut,
				EasingOut = Easing.SinIn,
				HasBackgroundAnimation = true
			};
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Any exception here is logged and swallowed, so a bad stored value leaves the
            // remaining toggles at whatever opacity the XAML gave them.
            try
            {
                // The stored value is reloaded on every appearance. Unsaved toggles from an
                // earlier cancel on this same instance are therefore discarded.
                vm.IsDisablePopup = SettingsImplementationChanges.IsDisablePopup;
                if (vm.IsDisablePopup == true)
                {
                    DisableBtn1.Opacity = 1;
                    DisableBtn.Opacity = 0;
                }
                else
                {
                    DisableBtn1.Opacity = 0;
                    DisableBtn.Opacity = 1;
                }

                vm.IsEnableSponsor = SettingsImplementationChanges.IsEnableSponsor;
                if (vm.IsEnableSponsor == true)
                {
                    EnableSponsorBtn1.Opacity = 1;
                    EnableSponsorBtn.Opacity = 0;
                }
                else
                {
                    EnableSponsorBtn1.Opacity = 0;
                    EnableSponsorBtn.Opacity = 1;
                }

                vm.IsBlockInvite = SettingsImplementationChanges.IsBlockInvite;
                if (vm.IsBlockInvite == true)
                {
                    BinvitationBtn1.Opacity = 1;
                    BinvitationBtn.Opacity = 0;
                }
                else
                {
                    BinvitationBtn1.Opacity = 0;
                    BinvitationBtn.Opacity = 1;
                }

                // The language option is kept as a string. Only the exact value "YES" shows as on,
                // and any other value, including null, shows as off.
                vm.LangStatus = SettingsImplementationChanges.ShowLangPopup;
                if (vm.LangStatus == "YES")
                {
                    ExitBtn1.Opacity = 1;
                    ExitBtn.Opacity = 0;
                }
                else
                {
                    ExitBtn1.Opacity = 0;
                    ExitBtn.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnAppearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The new state comes from the on view's opacity, not from the view model. This works
        /// because the code only ever assigns exactly 0 or 1, so the exact comparisons hold. Any
        /// other opacity value would be treated as on and switched off.
        /// </summary>
        public void OnDisableBtnClick(object sender, EventArgs args)
        {
            try
            {
                if (DisableBtn1.Opacity == 0)
                {
                    DisableBtn1.Opacity = 1;
                    DisableBtn.Opacity = 0;
                    vm.IsDisablePopup = true;
                }
                else
                {
                    DisableBtn.Opacity = 1;
                    DisableBtn1.Opacity = 0;
                    vm.IsDisablePopup = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same opacity-driven toggle as the popup option, applied to the sponsor option.
        /// </summary>
        public void OnEnableSponsorBtnClick(object sender, EventArgs args)
        {
            try
            {
                if (EnableSponsorBtn1.Opacity == 0)
                {
                    EnableSponsorBtn1.Opacity = 1;
                    EnableSponsorBtn.Opacity = 0;
                    vm.IsEnableSponsor = true;
                }
                else
                {
                    EnableSponsorBtn.Opacity = 1;
                    EnableSponsorBtn1.Opacity = 0;
                    vm.IsEnableSponsor = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnEnableSponsorBtnClick " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same opacity-driven toggle, applied to the invitation-blocking option.
        /// </summary>
        public void OnBinvitationBtnClick(object sender, EventArgs args)
        {
            try
            {
                if (BinvitationBtn1.Opacity == 0)
                {
                    BinvitationBtn1.Opacity = 1;
                    BinvitationBtn.Opacity = 0;
                    vm.IsBlockInvite = true;
                }
                else
                {
                    BinvitationBtn.Opacity = 1;
                    BinvitationBtn1.Opacity = 0;
                    vm.IsBlockInvite = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnBinvitationBtnClick " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Toggles the language option between the strings "YES" and "NO". If it is never clicked,
        /// the originally loaded string is saved back unchanged.
        /// </summary>
        private void OnExitBtnClick(object sender, EventArgs args)
        {
            try
            {
                if (ExitBtn1.Opacity == 0)
                {
                    ExitBtn1.Opacity = 1;
                    ExitBtn.Opacity = 0;
                    vm.LangStatus = "YES";
                }
                else
                {
                    ExitBtn.Opacity = 1;
                    ExitBtn1.Opacity = 0;
                    vm.LangStatus = "NO";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnExitBtnClick " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Copies all pending view-model values into SettingsImplementationChanges in one pass.
        /// IsPopTable is copied as well, although this page never sets it.
        /// </summary>
        public void SaveGeneralSetting()
        {
            try
            {
                SettingsImplementationChanges.IsEnableSponsor = vm.IsEnableSponsor;
                SettingsImplementationChanges.IsDisablePopup = vm.IsDisablePopup;
                SettingsImplementationChanges.IsBlockInvite = vm.IsBlockInvite;
                SettingsImplementationChanges.IsPopTable = vm.IsPopTable;
                SettingsImplementationChanges.ShowLangPopup = vm.LangStatus;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-SaveGeneralSetting " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The save path: it persists first, shows a confirmation toast, then closes the top popup.
        /// </summary>
        private void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
			try
			{
				SaveGeneralSetting();
                CustomToast.ShortMessage("General settings saved successfully!!!");

                // The stack count is checked first so the pop is only attempted when some popup is
                // open.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-Handle_TouchCompleted " + ex.Message.ToString());

            }
        }

        /// <summary>
        /// Closes without calling SaveGeneralSetting, so toggled but unsaved choices never reach
        /// SettingsImplementationChanges.
        /// </summary>
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Resets every option to off and saves at once, unlike the toggles, which wait for the
        /// save touch. Options already off are left alone, because each branch only runs when the
        /// on view is at opacity 1. The popup stays open afterwards.
        /// </summary>
        public void OnResetButton(object sender, EventArgs args)
        {
            try
            {
                if (DisableBtn1.Opacity == 1)
                {
                    DisableBtn1.Opacity = 0;
                    DisableBtn.Opacity = 1;
                    vm.IsDisablePopup = false;
                }
                if (BinvitationBtn1.Opacity == 1)
                {
                    BinvitationBtn1.Opacity = 0;
                    BinvitationBtn.Opacity = 1;
                    vm.IsBlockInvite = false;
                }
                if (EnableSponsorBtn1.Opacity == 1)
                {
                    EnableSponsorBtn1.Opacity = 0;
                    EnableSponsorBtn.Opacity = 1;
                    vm.IsEnableSponsor = false;
                }
                if (ExitBtn1.Opacity == 1)
                {
                    ExitBtn1.Opacity = 0;
                    ExitBtn.Opacity = 1;
                    vm.LangStatus = "NO";
                }
                // Because the save follows the resets, the stored language value becomes "NO" only
                // if it was shown as on. Otherwise the loaded string is written back as it was.
                SaveGeneralSetting();
                CustomToast.ShortMessage("General settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnResetButton " + ex.Message.ToString());
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The flag is only cleared here.
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false means the page does not mark the back press as handled.
            return false;
        }
    }
}
