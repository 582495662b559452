/*
 * Popup page for editing table settings: a four-way card deck picker, three bet-in-pot presets and
 * three raise presets, and on/off toggles for exact betting, custom action buttons, sound,
 * vibration and text messages. Each preset is edited by picking its frame and moving a range
 * slider; the slider position indexes into a view model list, and the chosen text and index are
 * written back to the static SettingsImplementationChanges store. Toggles keep their state in the
 * opacity of paired ON/OFF images. The constructor restores saved values before hooking the slider
 * events, so the restore is not echoed back into the settings store.
 */
using CallaLio.CustomControls;
using CallaLio.UtilityClasses;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using CallaLio.ViewModels.GameTables;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LobbyTableSettingsPopup : PopupPage
    {
        private bool CardDeck1 = true;
        private bool CardDeck2 = false;
        private bool CardDeck3 = false;
        private bool CardDeck4 = false;
        private bool VoiceMsg = true;
        private bool IsMuteSoundMsg = true;
        private bool VibrationMsg = true;
        private bool TextMsg = true;
        private bool ExactBetting = false;
        /// <summary>
        /// Zero-based position of the selected card deck (0 to 3), moved by the arrow handlers and
        /// passed to CardDeckValue as 1 to 4.
        /// </summary>
        int count = 0;
        private bool AutoMuck = false;
        /// <summary>
        /// Last right-hand slider positions, truncated to int and used as indexes into
        /// vm.BetPotList and vm.RaiseList.
        /// </summary>
        private int SliderCountBet;
        private int SliderCountRaise;
        /// <summary>
        /// Text last read from the view model lists for the selected bet or raise preset.
        /// </summary>
        private string BetInPotValue;
        private string RaiseBtnValue;
        /// <summary>
        /// View model that is the page's binding context; it carries the preset lists and the flags
        /// marking which bet and raise frame is selected.
        /// </summary>
        private TableSettingViewModel vm = new TableSettingViewModel();
        public LobbyTableSettingsPopup()
        {
            // Named controls exist only after InitializeComponent, so every other step must run
            // after it.
            InitializeComponent();
            // Slider values are set here, before the RightValueChanged handlers are attached
            // below, so restoring them cannot overwrite any stored preset.
            LoadDefaultValues();
            LoadSettingValue();
            // Mirrors the right arrow horizontally so it points opposite to the left arrow.
            this.RightArrow.RotationY = 180;
            BetRangeSlider.RightValueChanged += BetRangeSliderOnUpperValueChanged;
            RaiseRangeSlider.RightValueChanged += RaiseRangeSliderOnUpperValueChanged;
            // On iOS both range sliders get a 2-unit top margin; other platforms keep the layout
            // from XAML.
            if (Device.RuntimePlatform == "iOS")
            {
                BetRangeSlider.Margin = new Thickness(0, 2, 0, 0);
                RaiseRangeSlider.Margin = new Thickness(0, 2, 0, 0);
            }
            // The view model switches to poker settings only when rummy is not active.
            if (App.objMainUserViewModel.IsRummyActive)
            {
                vm.isPokerTableSettings = false;
            }
            else
            {
                vm.isPokerTableSettings = true;
            }

            // The binding context is assigned last, after the view model flag is set.
            BindingContext = vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Values are read again each time the popup is shown, not only when it is built.
            GetValues();
        }
        /// <summary>
        /// Places both sliders at the saved index of the first preset, matching the first frame
        /// that the view model flags select by default.
        /// </summary>
        private void LoadDefaultValues()
        {
            BetRangeSlider.RightValue = Convert.ToInt32(SettingsImplementationChanges.BetSliderUpperValue1);
            RaiseRangeSlider.RightValue = Convert.ToInt32(SettingsImplementationChanges.RaiseSliderUpperValue1);
        }
        /// <summary>
        /// Fills the six preset labels from the settings store; an empty stored value gets its
        /// default, which is written to both the label and the store through a chained assignment.
        /// A null stored value does not equal "" and passes straight to the label, and any
        /// exception is swallowed without logging.
        /// </summary>
        public void LoadSettingValue()
        {
            try
            {
                if (SettingsImplementationChanges.ActionBtnBetValueInPot1 == "")
                {
                    SettingsImplementationChanges.ActionBtnBetValueInPot1 = firstBetLabel.Text = "1/2";
                }
                else
                {
                    firstBetLabel.Text = SettingsImplementationChanges.ActionBtnBetValueInPot1;
                }
                if (SettingsImplementationChanges.ActionBtnBetValueInPot2 == "")
                {
                    SettingsImplementationChanges.ActionBtnBetValueInPot2 = secondBetLabel.Text = "2/3";
                }
                else
                {
                    secondBetLabel.Text = SettingsImplementationChanges.ActionBtnBetValueInPot2;
                }
                if (SettingsImplementationChanges.ActionBtnBetValueInPot3 == "")
                {
                    SettingsImplementationChanges.ActionBtnBetValueInPot3 = thirdBetLabel.Text = "3/4";
                }
                else
                {
                    thirdBetLabel.Text = SettingsImplementationChanges.ActionBtnBetValueInPot3;
                }
                if (SettingsImplementationChanges.RaiseBtnBetValue1 == "")
                {
                    SettingsImplementationChanges.RaiseBtnBetValue1 = firstRaiseLabel.Text = "2X";
                }
                else
                {
                    firstRaiseLabel.Text = SettingsImplementationChanges.RaiseBtnBetValue1;
                }
                if (SettingsImplementationChanges.RaiseBtnBetValue2 == "")
                {
                    SettingsImplementationChanges.RaiseBtnBetValue2 = secondRaiseLabel.Text = "3X";
                }
                else
                {
                    secondRaiseLabel.Text = SettingsImplementationChanges.RaiseBtnBetValue2;
                }
                if (SettingsImplementationChanges.RaiseBtnBetValue3 == "")
                {
                    SettingsImplementationChanges.RaiseBtnBetValue3 = thirdRaiseLabel.Text = "4X";
                }
                else
                {
                    thirdRaiseLabel.Text = SettingsImplementationChanges.RaiseBtnBetValue3;
                }
            }
           catch(Exception)
            {

            }
        }
        #region EventHandlers

        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;

        #endregion

        #region PrivateMethod



        /// <summary>
        /// Moves to the next deck and wraps around: from count 3 (deck 4) the next tap gives count
        /// 0 (deck 1); from count 1 it gives count 2, so CardDeckValue(3) is called.
        /// </summary>
        private void CardDeckAnimationRightSide(object sender, EventArgs args)
        {
            try
            {
                if (count != 3)
                {
                    count++;
                }
                else
                    count = 0;
                if (count == 0)
                {
                    //manage ui for card deck1
                    CardDeckValue(1);
                }
                else if (count == 1)
                {
                    //manage ui for card deck2
                    CardDeckValue(2);

                }
                else if (count == 2)
                {
                    //manage ui for card deck3
                    CardDeckValue(3);

                }
                else if (count == 3)
                {
                    //manage ui for card deck4
                    CardDeckValue(4);

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LobbyTableSettingsPopup-CardDeckAnimation " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Moves to the previous deck and wraps the other way: from count 0 (deck 1) a tap gives
        /// count 3, so CardDeckValue(4) is called.
        /// </summary>
        private void CardDeckAnimationLeftSide(object sender, EventArgs args)
        {
            try
            {
                if (count != 0)
                {
                    count--;
                }
                else
                    count = 3;
                if (count == 0)
                {
                    //manage ui for card deck1
                    CardDeckValue(1);
                }
                else if (count == 1)
                {
                    //manage ui for card deck2
                    CardDeckValue(2);

                }
                else if (count == 2)
                {
                    //manage ui for card deck3
                    CardDeckValue(3);

                }
                else if (count == 3)
                {
                    //manage ui for card deck4
                    CardDeckValue(4);

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LobbyTableSettingsPopup-CardDeckAnimation " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// The visible OFF image (opacity 1) means exact betting is currently off, so a tap turns
        /// it on and vice versa; if neither image has opacity exactly 1, the tap does nothing.
        /// </summary>
        private void OnBtnExactbetting(object sender, EventArgs args)
        {
            try
            {
                if (ExactbettingOFF.Opacity == 1)
                {
                    ExactBettingValue(true);
                }
                else if (ExactbettingON.Opacity == 1)
                {
                    ExactBettingValue(false);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LobbyTableSettingsPopup-OnBtnExactbetting " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Selects bet preset 1: its label and frame turn blue while the other two turn grey, and
        /// the view model flags record the choice that the slider handler reads.
        /// </summary>
        private void OnBetFrame1Cliked(object sender, EventArgs e)
        {

            firstBetLabel.TextColor = Color.FromHex("#0d60b5");
            secondBetLabel.TextColor = Color.FromHex("#ababab");
            thirdBetLabel.TextColor = Color.FromHex("#ababab");

            fistBetFrame.BorderColor = Color.FromHex("#0d60b5");
            secondBetFrame.BorderColor = Color.FromHex("#ababab");
            thirdBetFrame.BorderColor = Color.FromHex("#ababab");

            // The flags are set before the slider moves, so any RightValueChanged raised by the
            // move is stored in the newly selected preset and not in the previously selected one.
            vm.BetPotFrame1 = true;
            vm.BetPotFrame2 = false;
            vm.BetPotFrame3 = false;

            // Moves the slider to the index stored for this preset; the stored string must parse
            // as an integer or Convert.ToInt32 throws a FormatException.
            BetRangeSlider.RightValue = Convert.ToInt32(SettingsImplementationChanges.BetSliderUpperValue1);

        }

        /// <summary>
        /// Same as the first bet frame, for preset 2 and its stored slider index.
        /// </summary>
        private void OnBetFrame2Cliked(object sender, EventArgs e)
        {
            secondBetLabel.TextColor = Color.FromHex("#0d60b5");
            thirdBetLabel.TextColor = Color.FromHex("#ababab");
            firstBetLabel.TextColor = Color.FromHex("#ababab");

            fistBetFrame.BorderColor = Color.FromHex("#ababab");
            secondBetFrame.BorderColor = Color.FromHex("#0d60b5");
            thirdBetFrame.BorderColor = Color.FromHex("#ababab");

            vm.BetPotFrame1 = false;
            vm.BetPotFrame2 = true;
            vm.BetPotFrame3 = false;
            BetRangeSlider.RightValue = Convert.ToInt32(SettingsImplementationChanges.BetSliderUpperValue2);
        }

        /// <summary>
        /// Same as the first bet frame, for preset 3 and its stored slider index.
        /// </summary>
        private void OnBetFrame3Cliked(object sender, EventArgs e)
        {
            thirdBetLabel.TextColor = Color.FromHex("#0d60b5");
            firstBetLabel.TextColor = Color.FromHex("#ababab");
            secondBetLabel.TextColor = Color.FromHex("#ababab");

            fistBetFrame.BorderColor = Color.FromHex("#ababab");
            secondBetFrame.BorderColor = Color.FromHex("#ababab");
            thirdBetFrame.BorderColor = Color.FromHex("#0d60b5");

            vm.BetPotFrame1 = false;
            vm.BetPotFrame2 = false;
            vm.BetPotFrame3 = true;
            BetRangeSlider.RightValue = Convert.ToInt32(SettingsImplementationChanges.BetSliderUpperValue3);
        }
        /// <summary>
        /// Turns the slider position into preset text and stores both the text and the index for
        /// the selected bet frame. For example, a RightValue of 2.0 gives index 2, and
        /// vm.BetPotList[2] becomes the label text and ActionBtnBetValueInPot of that frame, while
        /// "2" goes into the matching BetSliderUpperValue. An index outside the list throws and is
        /// logged, and nothing is stored.
        /// </summary>
        private void BetRangeSliderOnUpperValueChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                // Convert.ToInt32 on a fractional value rounds to the nearest even integer on
                // ties, so 2.5 gives 2 and 3.5 gives 4.
                SliderCountBet = Convert.ToInt32(BetRangeSlider.RightValue);
                BetInPotValue = vm.BetPotList[SliderCountBet].ToString();

                // The frames are checked in order, and only the first flag that is set receives
                // the value; with no flag set, nothing is stored.
                if (vm.BetPotFrame1)
                {
                    firstBetLabel.Text = SettingsImplementationChanges.ActionBtnBetValueInPot1 = BetInPotValue;
                    SettingsImplementationChanges.BetSliderUpperValue1 = SliderCountBet.ToString();
                }
                else if (vm.BetPotFrame2)
                {
                    secondBetLabel.Text = SettingsImplementationChanges.ActionBtnBetValueInPot2 = BetInPotValue;
                    SettingsImplementationChanges.BetSliderUpperValue2 = SliderCountBet.ToString();
                }
                else if (vm.BetPotFrame3)
                {
                    thirdBetLabel.Text = SettingsImplementationChanges.ActionBtnBetValueInPot3 = BetInPotValue;
                    SettingsImplementationChanges.BetSliderUpperValue3 = SliderCountBet.ToString();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClubTableSettings-BetRangeSliderOnUpperValueChanged " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Selects raise preset 1 the same way the bet frames work, using the raise flags and the
        /// stored raise slider index.
        /// </summary>
        private void OnRaiseFrame1Cliked(object sender, EventArgs e)
        {

            firstRaiseLabel.TextColor = Color.FromHex("#0d60b5");
            secondRaiseLabel.TextColor = Color.FromHex("#ababab");
            thirdRaiseLabel.TextColor = Color.FromHex("#ababab");

            firstRaiseFrame.BorderColor = Color.FromHex("#0d60b5");
            secondRaiseFrame.BorderColor = Color.FromHex("#ababab");
            thirdRaiseFrame.BorderColor = Color.FromHex("#ababab");

            vm.RaiseFrame1 = true;
            vm.RaiseFrame2 = false;
            vm.RaiseFrame3 = false;

            RaiseRangeSlider.RightValue = Convert.ToInt32(SettingsImplementationChanges.RaiseSliderUpperValue1);

        }

        /// <summary>
        /// Selects raise preset 2 and moves the raise slider to its stored index.
        /// </summary>
        private void OnRaiseFrame2Cliked(object sender, EventArgs e)
        {
            secondRaiseLabel.TextColor = Color.FromHex("#0d60b5");
            thirdRaiseLabel.TextColor = Color.FromHex("#ababab");
            firstRaiseLabel.TextColor = Color.FromHex("#ababab");

            firstRaiseFrame.BorderColor = Color.FromHex("#ababab");
            secondRaiseFrame.BorderColor = Color.FromHex("#0d60b5");
            thirdRaiseFrame.BorderColor = Color.FromHex("#ababab");

            vm.RaiseFrame1 = false;
            vm.RaiseFrame2 = true;
            vm.RaiseFrame3 = false;
            RaiseRangeSlider.RightValue = Convert.ToInt32(SettingsImplementationChanges.RaiseSliderUpperValue2);
        }

        /// <summary>
        /// Selects raise preset 3 and moves the raise slider to its stored index.
        /// </summary>
        private void OnRaiseFrame3Cliked(object sender, EventArgs e)
        {
            thirdRaiseLabel.TextColor = Color.FromHex("#0d60b5");
            firstRaiseLabel.TextColor = Color.FromHex("#ababab");
            secondRaiseLabel.TextColor = Color.FromHex("#ababab");

            firstRaiseFrame.BorderColor = Color.FromHex("#ababab");
            secondRaiseFrame.BorderColor = Color.FromHex("#ababab");
            thirdRaiseFrame.BorderColor = Color.FromHex("#0d60b5");

            vm.RaiseFrame1 = false;
            vm.RaiseFrame2 = false;
            vm.RaiseFrame3 = true;
            RaiseRangeSlider.RightValue = Convert.ToInt32(SettingsImplementationChanges.RaiseSliderUpperValue3);
        }
        /// <summary>
        /// Same flow as the bet slider, for raises: the index into vm.RaiseList is stored as
        /// RaiseSliderUpperValue and the looked-up text as RaiseBtnBetValue of the selected raise
        /// frame. Failures are logged under the bet handler's message text.
        /// </summary>
        private void RaiseRangeSliderOnUpperValueChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                SliderCountRaise = Convert.ToInt32(RaiseRangeSlider.RightValue);
                RaiseBtnValue = vm.RaiseList[SliderCountRaise].ToString();

                if (vm.RaiseFrame1)
                {
                    firstRaiseLabel.Text = SettingsImplementationChanges.RaiseBtnBetValue1 = RaiseBtnValue;
                    SettingsImplementationChanges.RaiseSliderUpperValue1 = SliderCountRaise.ToString();
                }
                else if (vm.RaiseFrame2)
                {
                    secondRaiseLabel.Text = SettingsImplementationChanges.RaiseBtnBetValue2 = RaiseBtnValue;
                    SettingsImplementationChanges.RaiseSliderUpperValue2 = SliderCountRaise.ToString();
                }
                else if (vm.RaiseFrame3)
                {
                    thirdRaiseLabel.Text = SettingsImplementationChanges.RaiseBtnBetValue3 = RaiseBtnValue;
                    SettingsImplementationChanges.RaiseSliderUpperValue3 = SliderCountRaise.ToString();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClubTableSettings-BetRangeSliderOnUpperValueChanged " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Turns the custom action button editing area on or off: swaps the ON/OFF image opacities
        /// and shows or hides all eight bet and raise controls together.
        /// </summary>
        private void OnCustomeActionBtn(object sender, EventArgs args)
        {
            try
            {
                if (ActionBtnOFF.Opacity == 1)
                {

                    ActionBtnON.Opacity = 1;
                    ActionBtnOFF.Opacity = 0;
                    BetLbl.IsVisible = true;
                    BetGrid.IsVisible = true;
                    BetSliderBg.IsVisible = true;
                    BetRangeSlider.IsVisible = true;
                    RaiseLbl.IsVisible = true;
                    RaiseGrid.IsVisible = true;
                    RaiseSliderBg.IsVisible = true;
                    RaiseRangeSlider.IsVisible = true;
                }
                else if (ActionBtnON.Opacity == 1)
                {

                    ActionBtnON.Opacity = 0;
                    ActionBtnOFF.Opacity = 1;

                    BetLbl.IsVisible = false;
                    BetGrid.IsVisible = false;
                    BetSliderBg.IsVisible = false;
                    BetRangeSlider.IsVisible = false;
                    RaiseLbl.IsVisible = false;
                    RaiseGrid.IsVisible = false;
                    RaiseSliderBg.IsVisible = false;
                    RaiseRangeSlider.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LobbyTableSettingsPopup-OnBtnExactbetting " + ex.Message.ToString());
            }
        }

        #endregion
        #region VoiceMesssages

        /// <summary>
        /// Sound toggle that reads its current state from the SoundEffect image opacities, as the
        /// exact betting toggle does.
        /// </summary>
        private void OnBtnSound(object sender, EventArgs args)
        {
            try
            {
                if (SoundEffectOFF.Opacity == 1)
                {
                    SoundValue(true);
                }
                else if (SoundEffectON.Opacity == 1)
                {
                    SoundValue(false);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LobbyTableSettingsPopup-OnBtnVoicemessages " + ex.Message.ToString());
            }
        }
        #endregion

        #region Vibration

        /// <summary>
        /// Vibration toggle: a visible OFF image means a tap turns vibration on, and a visible ON
        /// image means a tap turns it off.
        /// </summary>
        private void OnBtnVibration(object sender, EventArgs args)
        {
            try
            {
                if (VibrationOFF.Opacity == 1)
                {
                    VibrationValue(true);
                }
                else if (VibrationON.Opacity == 1)
                {
                    VibrationValue(false);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LobbyTableSettingsPopup-OnBtnVoicemessages " + ex.Message.ToString());
            }
        }

        #endregion

        #region Textmessages

        /// <summary>
        /// Text message toggle with the same opacity-based state check; when neither image has
        /// opacity exactly 1, the tap changes nothing.
        /// </summary>
        private void OnBtnTextmessages(object sender, EventArgs args)
        {
            try
            {
                if (TextmessagesOFF.Opacity == 1)
                {
                    TextMessagesValue(true);
                }
                else if (TextmessagesON.Opacity == 1)
                {
                    TextMessagesValue(false);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LobbyTableSettingsPopup-OnBtnTextmessages " + ex.Message.ToString());
            }
        }

        #endregion


    }
}
