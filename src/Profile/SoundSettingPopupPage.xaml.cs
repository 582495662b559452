/*
 * Shows a popup where each game sound can be switched on or off, previewed, or all set at once
 * with a mute control, and writes the result into the static SettingsImplementationChanges values.
 * On appearing it loads the rows from ProfilePageViewModel.ShowSoundList and reads the saved
 * volume and mute flag. A row counts as selected when its ImageOpacity2 is 1, and the mute control
 * counts as on when RB_MuteImage is opaque. Tapping rows and the mute control only changes these
 * opacities; Handle_TouchCompleted turns them into the view model's flags, SaveSoundSetting copies
 * those flags out, and the popup closes, with each handler logging its exceptions through
 * ModCommon.TraceLog.
 */
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Profile;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using TouchEffect;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoundSettingPopupPage : PopupPage
    {

        /// <summary>
        /// The view model is the page's BindingContext and carries both the sound rows and the
        /// boolean flags that SaveSoundSetting copies out.
        /// </summary>
        private ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// Same list as vm.SoundList, used for the selection queries; it stays null until the first
        /// ShowSoundList call completes, so a query on it before then throws and is logged by the
        /// handler's catch.
        /// </summary>
        IEnumerable<ProfilePageViewModel.AllSoundType> allSoundType;

        /// <summary>
        /// Lock object that OnSoundClick holds while it starts a preview.
        /// </summary>
        private object mulipleClick = new object();
        object SelectedSound;
        public bool IsPageOpen;
        static int SliderCount;

        public SoundSettingPopupPage()
        {
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // GetSoundList is async void and not awaited, so the lines below run while the rows
            // may still be loading.
            GetSoundList();
            try
            {
                vm.lblVolume = SettingsImplementationChanges.MaxVolume;
                vm.IsMuteAll= SettingsImplementationChanges.IsMuteAll;
                // Exactly one of the two mute images is shown: RB_MuteImage opaque means mute is
                // on, RB_MuteImage1 opaque means off, and every handler that changes one also
                // flips the other.
                if (vm.IsMuteAll)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-OnAppearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Loads the rows and binds them to the list view; since OnAppearing calls it, the rows are
        /// rebuilt each time the popup appears.
        /// </summary>
        public async void GetSoundList()
        {
            try
            {
                await vm.ShowSoundList();
                SoundList.ItemsSource = vm.SoundList;
                allSoundType = vm.SoundList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetSoundList " + ex.Message.ToString());
            }
        }

        private void SoundItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Taps that carry no item are ignored.
                if (e.Item == null)
                    return;
                BankListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Toggles one row: ImageOpacity2 of 1 (selected) becomes ImageOpacity1 of 1, and the
        /// reverse; a row with neither at 1 is left as it is. The row is dynamic, so a missing
        /// property throws at run time and is logged.
        /// </summary>
        public async void BankListItemTapped(dynamic ObjTemp)
        {
            try
            {
                if (ObjTemp.ImageOpacity2 == 1)
                {
                    ObjTemp.ImageOpacity2 = 0;
                    ObjTemp.ImageOpacity1 = 1;
                }
                else if (ObjTemp.ImageOpacity1 == 1)
                {
                    ObjTemp.ImageOpacity1 = 0;
                    ObjTemp.ImageOpacity2 = 1;
                }
                // If any row is selected while mute is on, mute is switched off; for example,
                // after mute-all selects every row, deselecting one still leaves others selected,
                // so the mute image turns off.
                if (allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList().Count > 0 && RB_MuteImage.Opacity == 1)
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }

        public void OnSoundClick(Object sender, EventArgs args)
        {
            try
            {
                // The preview is started while holding mulipleClick, so concurrent calls wait for
                // each other.
                lock (mulipleClick)
                {
                    // The tapped Image's BindingContext is its row, whose SoundID names the effect
                    // to play.
                    dynamic row = ((Image)sender).BindingContext;
                    String SoundID = row.SoundID;
                    PlaySound(SoundID);
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error OnSoundClick " + e.Message.ToString());
            }
        }

        public async void OnMuteClick(Object sender, EventArgs args)
        {
            try
            {
                // Turning mute on selects every row; turning it off leaves the rows as they are.
                if(RB_MuteImage.Opacity == 0)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;
                    foreach(var sound in vm.SoundList)
                    {
                        sound.ImageOpacity1 = 0;
                        sound.ImageOpacity2 = 1;
                    }
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnMuteClick " + ex.Message.ToString());
            }
        }

        public void PlaySound(String soundId)
        {
            try
            {
                // Plays one effect as a preview; nothing here changes the saved settings.
                AnimationCLS.PlayGameSoundEffect(soundId);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSetting-PlaySound " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Copies every view-model flag and the volume into SettingsImplementationChanges; it reads
        /// only the view model, so Handle_TouchCompleted or OnReset must set the flags first.
        /// Exceptions here are dropped without a log.
        /// </summary>
        public void SaveSoundSetting()
        {
            try
            {
                SettingsImplementationChanges.IsTurnEnd = vm.IsTurnEnd;
                SettingsImplementationChanges.IsCardShuffle = vm.IsCardShuffle;
                SettingsImplementationChanges.IsYourTurn = vm.IsYourTurn;
                SettingsImplementationChanges.IsPlayerFold = vm.IsPlayerFold;
                SettingsImplementationChanges.IsPlayerBet = vm.IsPlayerBet;
                SettingsImplementationChanges.IsPlayerCheck = vm.IsPlayerCheck;
                SettingsImplementationChanges.IsPlayerAllIn = vm.IsPlayerAllIn;
                SettingsImplementationChanges.IsMuteAll = vm.IsMuteAll;
                SettingsImplementationChanges.IsPlayerRaise = vm.IsPlayerRaise;
                SettingsImplementationChanges.IsCardDeal = vm.IsCardDeal;
                SettingsImplementationChanges.IsChipMove = vm.IsChipMove;
                SettingsImplementationChanges.MaxVolume = vm.lblVolume;
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Closes the popup without saving; the stack check avoids popping when no popup is open,
        /// and PopAsync is not awaited.
        /// </summary>
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
        }

        /// <summary>
        /// Same close-without-saving as CancelHandle_TouchCompleted, wired as a plain event
        /// handler.
        /// </summary>
        void OnBtnClosePopup(Object sender, EventArgs args)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
        }

        /// <summary>
        /// Turns the on-screen selection into flags, saves them, shows a toast and closes the
        /// popup.
        /// </summary>
        private void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // SoundIDs of the rows whose ImageOpacity2 is 1, that is, the selected rows.
                List<String> selectedSound = allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();

                // With mute on, IsMuteAll and every per-sound flag are set true regardless of
                // which rows are selected.
                if (RB_MuteImage.Opacity == 1)
                {
                    vm.IsMuteAll = true;
                    vm.IsTurnEnd = true;
                    vm.IsYourTurn = true;
                    vm.IsPlayerFold = true;
                    vm.IsPlayerBet = true;
                    vm.IsPlayerCheck = true;
                    vm.IsPlayerAllIn = true;
                    vm.IsPlayerRaise = true;
                    vm.IsCardDeal = true;
                    vm.IsChipMove = true;
                    vm.IsCardShuffle = true;
                }
                else if (selectedSound.Count >= 0 && RB_MuteImage.Opacity != 1)
                {
                    vm.IsMuteAll = false;
                    vm.IsTurnEnd = false;
                    vm.IsCardShuffle = false;
                    vm.IsYourTurn = false;
                    vm.IsPlayerFold = false;
                    vm.IsPlayerBet = false;
                    vm.IsPlayerCheck = false;
                    vm.IsPlayerAllIn = false;
                    vm.IsMuteAll = false;
                    vm.IsPlayerRaise = false;
                    vm.IsCardDeal = false;
                    vm.IsChipMove = false;

                    foreach (var onesound in selectedSound)
                    {
                        // Maps each SoundID to its flag; IDs not listed are ignored. For example,
                        // selected BET and POT rows leave only IsPlayerBet and IsChipMove true.
                        switch (onesound)
                        {
                            case "ENDTURN":
                                vm.IsTurnEnd = true;
                                break;
                            case "CARDSHUFF":
                                vm.IsCardShuffle = true;
                                break;
                            case "YOURTURN":
                                vm.IsYourTurn = true;
                                break;
                            case "POT":
                                vm.IsChipMove = true;
                                break;
                            case "DEALCARD":
                                vm.IsCardDeal = true;
                                break;
                            case "CHECK":
                                vm.IsPlayerCheck = true;
                                break;
                            case "BET":
                                vm.IsPlayerBet = true;
                                break;
                            case "RAISE":
                                vm.IsPlayerRaise = true;
                                break;
                            case "FOLD":
                                vm.IsPlayerFold = true;
                                break;
                            case "ALLIN":
                                vm.IsPlayerAllIn = true;
                                break;
                        }
                    }
                }
                // Called only after the flags above are set, because SaveSoundSetting reads them
                // from the view model.
                SaveSoundSetting();
                CustomToast.ShortMessage("Sound settings saved successfully!!!");
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Handle_TouchCompleted " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Restores defaults: volume "1" and mute on, reloads the rows, and saves at once, without
        /// going through Handle_TouchCompleted.
        /// </summary>
        public async void OnReset(Object sender, EventArgs args)
        {
            try
            {
                vm.lblVolume = "1";
                vm.IsMuteAll = true;
                RB_MuteImage.Opacity = 1;
                RB_MuteImage1.Opacity = 0;
                // ShowSoundList is awaited here, so ItemsSource is set after the list is
                // refreshed.
                await vm.ShowSoundList();
                SoundList.ItemsSource = vm.SoundList;
                allSoundType = vm.SoundList;
                SaveSoundSetting();
                CustomToast.ShortMessage("Sound settings set successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSetting-OnReset " + ex.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared when the popup leaves the screen.
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled, so the default back behaviour goes
            // ahead.
            return false;
        }

    }
}
