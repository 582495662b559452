/*
 * Shows a PromptConfig as a popup page: the message label sits above the Cancel and OK buttons.
 * Each button goes to one handler that closes the popup and then reports the answer to OnAction.
 */
using Rg.Plugins.Popup.Pages;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>A popup with a message, OK and Cancel; either closes it and calls the config's OnAction.</summary>
    public class PromptView : PopupPage
    {
        readonly PromptConfig config;
        public Button BtnOk, BtnCancel;

        public PromptView(PromptConfig config)
        {
            // The button texts and the message are read only here, so SetMessage must run before
            // construction. Later changes to the config don't change what is shown.
            this.config = config;
            BtnOk = new Button { Text = config.OkText };
            BtnCancel = new Button { Text = config.CancelText };
            BtnOk.Clicked += (s, e) => Answer(true);
            BtnCancel.Clicked += (s, e) => Answer(false);
            Content = new StackLayout
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                Padding = 10,
                Children =
                {
                    new Label { Text = config.Message, TextColor = Color.Black },
                    new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End, Children = { BtnCancel, BtnOk } }
                }
            };
        }

        async void Answer(bool ok)
        {
            // Checks the popup stack first, so a second tap, or a popup already closed another
            // way, does not try to remove a page that is no longer there. OnAction still runs in
            // that case.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
            // Runs only after the removal is awaited, so the action sees the popup already gone.
            config.OnAction?.Invoke(ok);
        }
    }
}
