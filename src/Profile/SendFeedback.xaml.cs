/*
 * A popup feedback form with its own view model. The type picker starts on its first entry. Send
 * trims the message and refuses an empty one with a toast; otherwise it passes the type and
 * message to the view model, with the button disabled while the call runs. A reply of "1" shows a
 * success toast and closes the popup. Any other reply keeps it open with an error toast so the
 * user can retry.
 */
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Profile;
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
    /// The menu's feedback form: a type, a message, and Send; a blank message is refused here.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendFeedback : PopupPage
    {
        ProfilePageViewModel vm = new ProfilePageViewModel();

        public SendFeedback()
        {
            BindingContext = vm;
            InitializeComponent();
            // This is set after InitializeComponent, once the picker exists; an untouched form
            // then sends the picker's first entry as the type.
            FeedbackTypePicker.SelectedIndex = 0;
        }

        async void OnSendFeedback(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Whitespace-only text trims to empty and is refused like a blank message.
                string message = txtFeedbackMessage.Text?.Trim();
                if (string.IsNullOrEmpty(message))
                {
                    CustomToast.ShortMessage("Please enter your feedback");
                    return;
                }
                btnSendFeedback.IsEnabled = false;
                string reply = await vm.SendFeedBack(FeedbackTypePicker.SelectedItem as string, message);
                btnSendFeedback.IsEnabled = true;
                if (reply == "1")
                {
                    CustomToast.ShortMessage("Feedback sent successfully");
                    OnBtnClosePopup(sender, args);
                }
                else
                    CustomToast.ShortMessage("Unable to send feedback");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SendFeedback-OnSendFeedback " + ex.Message);
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // This keeps a popup that is already off the stack from being removed a second
                // time.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SendFeedback-OnBtnClosePopup " + ex.Message);
            }
        }
    }
}
