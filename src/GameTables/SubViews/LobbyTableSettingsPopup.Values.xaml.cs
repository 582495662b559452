/*
 * Moves table settings between this popup's controls and SettingsImplementationChanges. Each
 * setting is shown as an ON and an OFF image, one at opacity 1 and the other at 0, and most also
 * keep a bool field that SetValues copies back. GetValues loads the saved settings into the images
 * and fields. SetValues writes the fields back, calls ModCommon.SetFaceCard and broadcasts
 * "ChangeTableTheme". The close button saves first, then reports the auto-muck value through
 * PopupCommand, sends "SETVIBRATION" and leaves the modal stack.
 */
using CallaLio.UtilityClasses;
using CallaLio.Views.CommanPages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GameTables.SubViews
{
    public partial class LobbyTableSettingsPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Shows deck Value by making its image opaque and the other three transparent, and sets
        /// exactly one CardDeck flag for SetValues to store. Values outside 1 to 4 change nothing,
        /// not even count. For example, Value 3 sets count to 2, CardStyle3 to opacity 1 and
        /// CardDeck3 to true.
        /// </summary>
        private void CardDeckValue(int Value)
        {
            // The arrows step on from the deck shown.
            if (Value >= 1 && Value <= 4)
                count = Value - 1;
            if (Value == 1)
            {
                CardStyle1.Opacity = 1.0;
                CardStyle2.Opacity = 0;
                CardStyle3.Opacity = 0;
                CardStyle4.Opacity = 0;
                CardDeck1 = true;
                CardDeck2 = false;
                CardDeck3 = false; CardDeck4 = false;
            }
            else if (Value == 2)
            {
                CardStyle2.Opacity = 1.0;
                CardStyle1.Opacity = 0;
                CardStyle3.Opacity = 0;
                CardStyle4.Opacity = 0;
                CardDeck2 = true;
                CardDeck1 = false;
                CardDeck3 = false; CardDeck4 = false;
            }
            else if (Value == 3)
            {
                CardStyle3.Opacity = 1.0;
                CardStyle1.Opacity = 0;
                CardStyle2.Opacity = 0;
                CardStyle4.Opacity = 0;
                CardDeck3 = true;
                CardDeck2 = false;
                CardDeck1 = false; CardDeck4 = false;
            }
            else if (Value == 4)
            {
                CardStyle4.Opacity = 1.0;
                CardStyle2.Opacity = 0;
                CardStyle1.Opacity = 0;
                CardStyle3.Opacity = 0;
                CardDeck4 = true;
                CardDeck2 = false;
                CardDeck1 = false; CardDeck3 = false;
            }
        }
        /// <summary>
        /// Keeps ExactBetting equal to what is shown, so SetValues saves the visible state: true
        /// shows the ON image, false shows the OFF image.
        /// </summary>
        private void ExactBettingValue(bool Value)
        {
            if (Value == true)
            {
                ExactbettingOFF.Opacity = 0;
                ExactbettingON.Opacity = 1.0;
                ExactBetting = true;
            }
            else
            {
                ExactbettingON.Opacity = 0;
                ExactbettingOFF.Opacity = 1.0;
                ExactBetting = false;
            }
        }
        /// <summary>
        /// The flag here is inverted. Sound on (true) stores IsMuteSoundMsg as false, and SetValues
        /// writes that to IsMuteAll, so an "on" display is saved as not muted.
        /// </summary>
        private void SoundValue(bool Value)
        {
            if (Value == true)
            {
                SoundEffectOFF.Opacity = 0;
                SoundEffectON.Opacity = 1.0;
                IsMuteSoundMsg = false;
            }
            else
            {
                SoundEffectON.Opacity = 0;
                SoundEffectOFF.Opacity = 1.0;
                IsMuteSoundMsg = true;
            }
        }
        /// <summary>
        /// Same pattern as the others; SetValues saves VibrationMsg to IsVibrationOnturn.
        /// </summary>
        private void VibrationValue(bool Value)
        {
            if (Value == true)
            {
                VibrationOFF.Opacity = 0;
                VibrationON.Opacity = 1.0;
                VibrationMsg = true;
            }
            else
            {
                VibrationON.Opacity = 0;
                VibrationOFF.Opacity = 1.0;
                VibrationMsg = false;
            }
        }
        /// <summary>
        /// SetValues saves TextMsg to TEXTMSG.
        /// </summary>
        private void TextMessagesValue(bool Value)
        {
            if (Value == true)
            {
                TextmessagesOFF.Opacity = 0;
                TextmessagesON.Opacity = 1.0;
                TextMsg = true;
            }
            else
            {
                TextmessagesON.Opacity = 0;
                TextmessagesOFF.Opacity = 1.0;
                TextMsg = false;
            }
        }
        /// <summary>
        /// Deck and sound each sit in their own try, so a throw while reading one does not stop the
        /// rest. If reading the deck throws, deck 1 is shown.
        /// </summary>
        public void GetValues()
        {
            try
            {
                try
                {
                    string cardDeck = SettingsImplementationChanges.CARDDECK;
                    // SetValues stores "facecards1" to "facecards4"; any other value selects no
                    // deck, and the previous selection stays.
                    if (cardDeck == "facecards1")
                        CardDeckValue(1);
                    else if (cardDeck == "facecards2")
                        CardDeckValue(2);
                    else if (cardDeck == "facecards3")
                        CardDeckValue(3);
                    else if (cardDeck == "facecards4")
                        CardDeckValue(4);
                }
                catch (Exception) { CardDeckValue(1); }
                try
                {
                    // A saved mute shows the sound OFF image, and clears to the ON image
                    // otherwise.
                    if (SettingsImplementationChanges.IsMuteAll)
                        SoundValue(false);
                    else
                        SoundValue(true);
                }
                catch (Exception)
                {
                    ExactBettingValue(false);
                }
                // These three lines have no inner try. A throw here goes to the outer catch, which
                // logs it, and the lines after it keep their earlier state.
                ExactBettingValue(SettingsImplementationChanges.EXACTBETTING);
                TextMessagesValue(SettingsImplementationChanges.TEXTMSG);
                VibrationValue(SettingsImplementationChanges.IsVibrationOnturn);
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error LobbyTableSettingsPopup-SetValues " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// The deck flags are checked from 1 to 4 and the first true one wins. If none is set,
        /// CARDDECK keeps its stored value.
        /// </summary>
        public void SetValues()
        {
            try
            {
                if (CardDeck1 == true)
                    SettingsImplementationChanges.CARDDECK = "facecards1";
                else if (CardDeck2 == true)
                    SettingsImplementationChanges.CARDDECK = "facecards2";
                else if (CardDeck3 == true)
                    SettingsImplementationChanges.CARDDECK = "facecards3";
                else if (CardDeck4 == true)
                    SettingsImplementationChanges.CARDDECK = "facecards4";

                SettingsImplementationChanges.EXACTBETTING = ExactBetting;
                SettingsImplementationChanges.VOICEMSG = VoiceMsg;
                SettingsImplementationChanges.TEXTMSG = TextMsg;
                SettingsImplementationChanges.AUTOMUCK = AutoMuck;
                SettingsImplementationChanges.IsMuteAll = IsMuteSoundMsg;
                SettingsImplementationChanges.IsVibrationOnturn = VibrationMsg;

                // Runs only after every setting above is written, so anything read from
                // SettingsImplementationChanges from here on sees the new values. The message is
                // sent with the App instance as sender.
                ModCommon.SetFaceCard();
                MessagingCenter.Send((App)Application.Current, "ChangeTableTheme");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error LobbyTableSettingsPopup-SetValues " + Ex.Message.ToString());
            }

        }

        #region Toggle buttons
        /// <summary>
        /// Pushes an info page with fixed text onto the PopupNavigation stack. The handler is async
        /// void, so a throw from PushAsync is not caught here.
        /// </summary>
        private async void OnCardSqueezeTips_Clicked(object sender, EventArgs eventArgs)
        {
            string Title = "Tips";
            string Content = "'1. 'Card Squeeze', referring to squeezing\nhole cards only, can be turned on/off in\nTable Settings.\n\n2. 'Card Squeeze' is not available in the\nfollowing game formats: 3-1 NLH, OFC,\nFlash, SpinUp, and League games.";
            string Confirm = "Confirm";
            await PopupNavigation.Instance.PushAsync(new CommonInfoPage(Title, Content, Confirm));
        }
        /// <summary>
        /// The only state is the opacity of the ON and OFF pair, and a tap swaps them. The test is
        /// an exact comparison to 1, so if neither image is at 1 the tap does nothing.
        /// </summary>
        private void OnCardSqueezeTapped(object sender, EventArgs args)
        {
            try
            {
                if (CardSqueezeOFF.Opacity == 1)
                {
                    CardSqueezeOFF.Opacity = 0;
                    CardSqueezeON.Opacity = 1;
                }
                else if (CardSqueezeON.Opacity == 1)
                {
                    CardSqueezeON.Opacity = 0;
                    CardSqueezeOFF.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LobbyTableSettingsPopup-OnCardSqueezeTapped " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Same swap as card squeeze, applied to the CardSort pair. The state lives only in the
        /// images.
        /// </summary>
        private void OnCardSortTapped(object sender, EventArgs args)
        {
            try
            {
                if (CardSortOFF.Opacity == 1)
                {
                    CardSortOFF.Opacity = 0;
                    CardSortON.Opacity = 1;
                }
                else if (CardSortON.Opacity == 1)
                {
                    CardSortON.Opacity = 0;
                    CardSortOFF.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LobbyTableSettingsPopup-OnCardSortTapped " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Same swap again for the GuessCard pair. A failure is only logged.
        /// </summary>
        private void OnGuessCardTapped(object sender, EventArgs args)
        {
            try
            {
                if (GuessCardOFF.Opacity == 1)
                {
                    GuessCardOFF.Opacity = 0;
                    GuessCardON.Opacity = 1;
                }
                else if (GuessCardON.Opacity == 1)
                {
                    GuessCardON.Opacity = 0;
                    GuessCardOFF.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LobbyTableSettingsPopup-OnGuessCardTapped " + ex.Message.ToString());
            }
        }
        #endregion
        /// <summary>
        /// SetValues runs first, so the settings are saved before PopupCommand and the
        /// "SETVIBRATION" listeners act.
        /// </summary>
        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                SetValues();
                // Passes a name and its value, for example {"AUTOMUCK", "True"}, since
                // bool.ToString gives "True" or "False". It is skipped when no handler is set.
                PopupCommand?.Invoke(new string[] { "AUTOMUCK", AutoMuck.ToString() });
                MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "SETVIBRATION");
                // The pop happens only when the modal stack has pages. With an empty stack, the
                // save and the messages still go out.
                if (Navigation.ModalStack.Count > 0)
                {
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LobbyTableSettingsPopup-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The base handler runs first. PopupClose is then called on every disappearance, whether
        /// or not the close button was used, and only if it has been set.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (PopupClose != null)
                PopupClose();
        }
    }
}
