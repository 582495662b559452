/*
 * A popup that shows another player's profile at the game table and lets the user send an emoji or
 * keep a private note on that player. The note is a color, a tag text and a mute flag. OnAppearing
 * copies the caller-set public fields into the view model and rebuilds the color ticks and avatar
 * from the view model's note color. Color taps toggle one of six palette entries. Closing the
 * popup saves the note into the shared SettingsImplementationChanges.ObjPlayerNote dictionary,
 * keyed by user id. Every save or removal re-serializes that dictionary and broadcasts the seat's
 * new color through MessagingCenter.
 */
namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    using CallaLio.Models;
    using CallaLio.UtilityClasses;
    using CallaLio.Views.GameTables.SubViews;
    using CallaLio.ViewModels.GameTables;
    using Newtonsoft.Json;
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Services;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ShowOtherProfileData : PopupPage, IDisposable
    {
        /// <summary>
        /// Each popup instance owns its own view model; every binding and saved note value passes
        /// through it.
        /// </summary>
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        /// <summary>
        /// Set by the caller before the popup is shown. OnAppearing reads PlayerName and PlayerID,
        /// the emoji command sends objEmoji, and the broadcast sends SeatNo. Being dynamic, members
        /// used on them are resolved only at run time.
        /// </summary>
        public dynamic objEmoji, PlayerName, PlayerID, SeatNo;
        public string ProfileURL;
        /// <summary>
        /// Cleared in OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;
        private ProfileDataOnTable ObjProfileData;
        /// <summary>
        /// Created fresh in each OnAppearing and set to null in OnDisappearing, so a save has to
        /// happen while the page is still showing.
        /// </summary>
        private PlayerNoteDetails ObjPlayerDetails;

        /// <summary>
        /// PopupClose is raised both on close and after an emoji is sent; PopupCommand is raised
        /// only for the emoji.
        /// </summary>
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;

        public ShowOtherProfileData()
        {
            try
            {
                // These six hex strings are the whole note palette. SetColors, SetSavedValues and
                // GetPlayerAvatar compare NoteColorCode against them with exact string equality,
                // so a code in any other form matches none of them. They are set before
                // BindingContext and InitializeComponent so the first binding pass already sees
                // them.
                vm.FNoteColor = "#ff84ff";
                vm.SNoteColor = "#83d7c0";
                vm.TNoteColor = "#00abe1";
                vm.FourNoteColor = "#f3595b";
                vm.FifthNoteColor = "#ffc875";
                vm.SixNoteColor = "#37c766";
                vm.TagText = "";
                BindingContext = vm;
                InitializeComponent();
                // Fills the emoji grid from the shared sprite collection and scrolls back to the
                // first item.
                EmojiItemList.FlowItemsSource = AnimationCLS.objEmojiSpriteBtn.ToList();
                EmojiItemList.FlowScrollTo(0, ScrollToPosition.Start, false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowEmojiPopup ShowEmojiPopup " + ex.Message + ex.StackTrace);
            }
        }

        #region Virtual Methods

        protected override void OnAppearing()
        {

            base.OnAppearing();
            try
            {
                // The note state is reset before GetPlayerCodeData runs. SetSavedValues and
                // GetPlayerAvatar run after it, so the ticks and avatar reflect whatever
                // NoteColorCode holds at that point.
                ObjPlayerDetails = new PlayerNoteDetails();
                vm.lblUserName = PlayerName;
                vm.lblUserId = PlayerID;
                vm.PlayerImageURL = ProfileURL;
                vm.NoteColorCode = "";
                vm.TagText = "";
                vm.IsPlayerMute = false;
                chkMutePlayer.IsChecked = false;
                GetPlayerCodeData();
                SetSavedValues();
                GetPlayerAvatar();
                // Started without waiting, so the popup shows before the profile data arrives.
                GetProfileData();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData OnAppearing " + ex.Message + ex.StackTrace);
            }
        }

        #region GetPlayer Color Code Method


        /// <summary>
        /// Writes the note for vm.lblUserId when there is anything to keep: a color, non-empty tag
        /// text, IsExists, or mute. Otherwise it removes any existing entry for that user. If
        /// ObjPlayerDetails is already null, for example after OnDisappearing, the assignment
        /// throws and the failure is only logged.
        /// </summary>
        public void OnSaveColorCode()
        {
            try
            {
                if (vm.NoteColorCode != "" || vm.TagText != "" || IsExists || vm.IsPlayerMute)
                {
                    ObjPlayerDetails.PlayerColorCode = vm.NoteColorCode;
                    ObjPlayerDetails.PlayerTagText = vm.TagText;
                    ObjPlayerDetails.IsMutePlayer = vm.IsPlayerMute;
                    // Inserts or overwrites, so each user id holds at most one note.
                    if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
                    {
                        SettingsImplementationChanges.ObjPlayerNote[vm.lblUserId] = ObjPlayerDetails;
                    }
                    else
                        SettingsImplementationChanges.ObjPlayerNote.Add(vm.lblUserId, ObjPlayerDetails);
                    // The dictionary is serialized and broadcast before the color is converted for
                    // the view model, so the saved data is updated even if that conversion fails.
                    ListConvertToJson();
                    vm.PlayerCodeColor = (System.Drawing.Color)Xamarin.Forms.Color.FromHex(vm.NoteColorCode);
                    vm.TagText = vm.TagText;
                }
                else
                {
                    // Here NoteColorCode is empty, so the broadcast from ListConvertToJson carries
                    // an empty color for the seat.
                    if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
                    {
                        SettingsImplementationChanges.ObjPlayerNote.Remove(vm.lblUserId);
                        ListConvertToJson();
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData OnSaveColorCode " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Maps the current note color to an avatar background image. An empty code or a code
        /// outside the palette falls back to "AvatarBlack"; for example, "#00abe1" gives
        /// "AvatarBlue".
        /// </summary>
        public void GetPlayerAvatar()
        {
            try
            {
                if (vm.NoteColorCode != "")
                {
                    if (vm.NoteColorCode == vm.FNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarPurple";
                    }
                    else if (vm.NoteColorCode == vm.SNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarSeaGreen";
                    }
                    else if (vm.NoteColorCode == vm.TNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarBlue";
                    }
                    else if (vm.NoteColorCode == vm.FourNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarRed";
                    }
                    else if (vm.NoteColorCode == vm.FifthNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarYellow";
                    }
                    else if (vm.NoteColorCode == vm.SixNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarGreen";
                    }
                    else
                        BG_PlayerAvatar.Source = "AvatarBlack";
                }
                else
                    BG_PlayerAvatar.Source = "AvatarBlack";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData-GetPlayerAvatar " + ex.Message);
            }
        }

        /// <summary>
        /// Caps the note text at 30 characters. Pasting 35 characters leaves the first 30. The
        /// shortened text raises this handler again at length 30, which changes nothing. It always
        /// trims ColorNote, whatever the sender is.
        /// </summary>
        private void ClubNotice_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e.NewTextValue != null && e.NewTextValue.Length > 30)
                {
                    ColorNote.Text = ColorNote.Text.Remove(30);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData-ClubNotice_TextChanged " + ex.Message);
            }
        }

        /// <summary>
        /// Reacts only to the checkbox keyed "MutePlayer". The flag lands in vm.IsPlayerMute, which
        /// OnSaveColorCode then stores.
        /// </summary>
        private void CSTCheckBox_OnCheckedChanged(string arg1, bool arg2)
        {
            try
            {
                if (arg1 == "MutePlayer")
                {
                    vm.IsPlayerMute = arg2;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData CSTCheckBox_OnCheckedChanged " + ex.Message + ex.StackTrace);
            }
        }

        public async void OnReportAbuse(object sender, EventArgs args)
        {
            try
            {
                // The complaint popup is pushed on top of this one, which stays on the stack
                // beneath it.
                await PopupNavigation.Instance.PushAsync(new OtherUserComplaintData(vm.lblUserName, vm.lblUserId), true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowOtherProfileData OnReportAbuse " + ex.Message + ex.StackTrace);
            }
        }
        #endregion

        public async void GetProfileData()
        {
            try
            {
                // The result arrives asynchronously after OnAppearing has already returned.
                ObjProfileData = await vm.GetProfileDataOnTable(vm.lblUserId);
            }
            catch (Exception)
            {
 
            }
        }

        /// <summary>
        /// Sends the emoji choice without saving the note, unlike the close button.
        /// </summary>
        private void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                dynamic item = e.Item;

                // The command array is "EMOJI", the source emoji value, the tapped item's Key, and
                // an empty fourth slot. Key is looked up on the item at run time.
                if (PopupCommand != null)
                    PopupCommand(new string[] { "EMOJI", Convert.ToString(objEmoji),
                        Convert.ToString(item.Key), "" });
                PopupClose?.Invoke();

                // The pop runs only when a popup is on the stack, so a second close does not pop
                // from an empty stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowEmojiPopup Handle_EmojiItemTapped " + ex.Message + ex.StackTrace);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Saving must come before the pop, because OnDisappearing nulls ObjPlayerDetails.
                OnSaveColorCode();
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowEmojiPopup OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }
        }

        #region Tap Methods
        void FirstTap(object sender, EventArgs args)
        {
            SetColors("FirstColor");
        }

        void SecondTap(object sender, EventArgs args)
        {
            SetColors("SecondColor");
        }

        void ThirdTap(object sender, EventArgs args)
        {
            SetColors("ThirdColor");
        }

        void FourthTap(object sender, EventArgs args)
        {
            SetColors("FourthColor");
        }

        void FifthTap(object sender, EventArgs args)
        {
            SetColors("FifthColor");
        }

        void SixthTap(object sender, EventArgs args)
        {
            SetColors("SixthColor");
        }
        #endregion

        #region SetSavedValue Method

        /// <summary>
        /// Toggles the tapped color and clears the other five ticks, so after each call at most one
        /// tick is visible. For example, tapping FirstColor with Tick1 hidden shows Tick1, sets the
        /// purple avatar and NoteColorCode = FNoteColor. Tapping it again hides the tick, restores
        /// "AvatarBlack" and empties NoteColorCode. Nothing is saved here; OnSaveColorCode persists
        /// the choice on close.
        /// </summary>
        private void SetColors(string StrName)
        {
            try
            {
                if (StrName == "FirstColor")
                {
                    Tick1.Opacity = Tick1.Opacity == 0 ? 1 : 0;
                    BG_PlayerAvatar.Source = (Tick1.Opacity == 0) ? "AvatarBlack" : "AvatarPurple";
                    vm.NoteColorCode = Tick1.Opacity == 1 ? vm.FNoteColor : "";
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "SecondColor")
                {
                    Tick2.Opacity = Tick2.Opacity == 0 ? 1 : 0;
                    BG_PlayerAvatar.Source = (Tick2.Opacity == 0) ? "AvatarBlack" : "AvatarSeaGreen";
                    vm.NoteColorCode = Tick2.Opacity == 1 ? vm.SNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "ThirdColor")
                {
                    Tick3.Opacity = Tick3.Opacity == 0 ? 1 : 0;
                    BG_PlayerAvatar.Source = (Tick3.Opacity == 0) ? "AvatarBlack" : "AvatarBlue";
                    vm.NoteColorCode = Tick3.Opacity == 1 ? vm.TNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "FourthColor")
                {
                    Tick4.Opacity = Tick4.Opacity == 0 ? 1 : 0;
                    BG_PlayerAvatar.Source = (Tick4.Opacity == 0) ? "AvatarBlack" : "AvatarRed";
                    vm.NoteColorCode = Tick4.Opacity == 1 ? vm.FourNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "FifthColor")
                {
                    Tick5.Opacity = Tick5.Opacity == 0 ? 1 : 0;
                    BG_PlayerAvatar.Source = (Tick5.Opacity == 0) ? "AvatarBlack" : "AvatarYellow";
                    vm.NoteColorCode = Tick5.Opacity == 1 ? vm.FifthNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "SixthColor")
                {
                    Tick6.Opacity = Tick6.Opacity == 0 ? 1 : 0;
                    BG_PlayerAvatar.Source = (Tick6.Opacity == 0) ? "AvatarBlack" : "AvatarGreen";
                    vm.NoteColorCode = Tick6.Opacity == 1 ? vm.SixNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-SetColors " + ex.Message);
            }
        }

        /// <summary>
        /// Clears all six ticks first, then shows the one matching NoteColorCode. An empty code or
        /// a code outside the palette leaves all of them hidden.
        /// </summary>
        private void SetSavedValues()
        {
            try
            {
                Tick1.Opacity = 0;
                Tick2.Opacity = 0;
                Tick3.Opacity = 0;
                Tick4.Opacity = 0;
                Tick5.Opacity = 0;
                Tick6.Opacity = 0;

                if (vm.NoteColorCode != "")
                {
                    if (vm.NoteColorCode == vm.FNoteColor)
                    {
                        Tick1.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.SNoteColor)
                    {
                        Tick2.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.TNoteColor)
                    {
                        Tick3.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.FourNoteColor)
                    {
                        Tick4.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.FifthNoteColor)
                    {
                        Tick5.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.SixNoteColor)
                    {
                        Tick6.Opacity = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerColorNotePopup-SetSavedValues " + ex.Message);
            }
        }
        #endregion

        #region Methods 
        /// <summary>
        /// Serializes the whole note dictionary, not just this player, into PlayerNoteData. It then
        /// broadcasts seat number, color code and user id under "SetPlayerNoteColor". The
        /// serialization happens first, so PlayerNoteData is updated even if building the message
        /// fails.
        /// </summary>
        public void ListConvertToJson()
        {
            try
            {
                SettingsImplementationChanges.PlayerNoteData =
                JsonConvert.SerializeObject(SettingsImplementationChanges.ObjPlayerNote);
                string[] objUpdateUserNote = { SeatNo.ToString(), vm.NoteColorCode, vm.lblUserId.ToString() };
                MessagingCenter.Send<App, string[]>(
                    (App)Application.Current, "SetPlayerNoteColor", objUpdateUserNote);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerColorNotePopup-ListConvertToJson " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Resets the career statistics and drops the note object, so a later OnAppearing on the
        /// same instance starts from zeros and a new PlayerNoteDetails.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            vm.Career_VIPI = 0;
            vm.Career_TotalHands = "0";
            vm.Career_TotalGames = "0";
            ObjPlayerDetails = null;
        }

        /// <summary>
        /// Returning false leaves the back press unhandled here, so the default back handling
        /// applies. Nothing on that path calls OnSaveColorCode.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        /// <summary>
        /// The finalizer goes through the public Dispose.
        /// </summary>
        ~ShowOtherProfileData()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private bool disposed;
        readonly System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        /// <summary>
        /// The disposed flag makes repeated calls do nothing after the first. The handle is
        /// disposed only on the disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion
    }

}
