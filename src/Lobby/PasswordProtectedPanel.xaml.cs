/*
 * Shows a popup that asks for a table password and compares what the user typed, bound through a
 * GameLobbyViewModel, with the expected password given to the constructor. The result goes out
 * through the ProtectedTableCommand event: true after a match, false when the popup is closed or
 * cancelled. A wrong entry clears the field and leaves the popup open. The back button is
 * swallowed, so the popup leaves only through its own buttons.
 */
using CallaLio.ViewModels.Lobby;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordProtectedPanel : PopupPage
    {
        private string _Password;

        public event ProtectedTableCommandDelegate ProtectedTableCommand;

        GameLobbyViewModel vm = new GameLobbyViewModel();

        public PasswordProtectedPanel(object ObjLobbyData)
        {
            // The argument must be a string or null; any other type throws InvalidCastException
            // here, since the constructor has no try block.
            _Password = (string)ObjLobbyData;
            BindingContext = vm;
            InitializeComponent();
        }

        #region Implement Clicked

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // This handler raises false before starting the pop and does not await it, unlike
                // the cancel handler, which pops first.
                ProtectedTableCommand?.Invoke(false);
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception)
            {
            }
        }
        private void OnTapPass(object sender, EventArgs args)
        {
            try
            {
                // EyeOn at opacity 0 means the text is shown, so this branch masks it again; the
                // other branch unmasks it.
                if (EyeOn.Opacity == 0)
                {
                    EyeOn.Opacity = 1;
                    EyeOff.Opacity = 0;
                    Password.IsPassword = true;
                }
                else
                {
                    EyeOn.Opacity = 0;
                    EyeOff.Opacity = 1;
                    Password.IsPassword = false;
                }

                if (_Password != null)
                {
                    // The cursor position comes from the expected password's length, not the typed
                    // text.
                    Password.CursorPosition = _Password.Length + 1;
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error PasswordProtectedPanel OnTapPass" + ex.Message.ToString());
            }
        }
        private async void OnBtnCanclePopup(VisualElement sender, TouchCompletedEventArgs args)

        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
                var handler = ProtectedTableCommand;
                handler?.Invoke(false);
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error PasswordProtectedPanel OnBtnFoldPopup" + ex.Message.ToString());
            }
        }
        private async void OnBtnOK(VisualElement sender, TouchCompletedEventArgs args)

        {
            try
            {
                // The == operator on strings compares them ordinally and is case-sensitive.
                if (vm.Password == _Password)
                {
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    var handler = ProtectedTableCommand;
                    handler?.Invoke(true);
                }
                else
                {
                    // Clearing the bound property empties the entry, so the user retypes from
                    // scratch.
                    vm.Password = "";
                    UtilityClasses.CustomToast.ShortMessage("Invalid Password !!!");
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error PasswordProtectedPanel OnBtnFoldPopup" + ex.Message.ToString());
            }
        }

        #endregion

        #region Global Method
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }
        #endregion
    }
}
