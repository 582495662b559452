/*
 * Builds a centred question with Yes and No buttons from a two-entry command and reports the
 * answer. Each answer first takes the popup off the popup stack. It then raises
 * OnButtonYesOrNoClickEvent with "Yes" or "No" and whatever iCardsImage holds.
 */
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;

namespace CallaLio.Views.Rummy.SubView
{
    /// <summary>
    /// Asks the player to confirm a finish, a declaration or a drop. Yes and No close it and raise
    /// OnButtonYesOrNoClickEvent with the answer and the card it concerns.
    /// </summary>
    public class ToFinishPopUp : PopupPage
    {
        public event Action<string, string> OnButtonYesOrNoClickEvent;
        public string iCardsImage;
        readonly string Action;

        /// <param name="command">{action, question}</param>
        public ToFinishPopUp(string[] command)
        {
            // command must hold at least two entries. Entry 0 only names errors in the log, and
            // entry 1 becomes the question.
            Action = command[0];
            var yes = new Button { Text = "Yes", WidthRequest = 80 };
            yes.Clicked += (s, e) => Answer("Yes");
            var no = new Button { Text = "No", WidthRequest = 80 };
            no.Clicked += (s, e) => Answer("No");
            Content = new Frame
            {
                BackgroundColor = Color.FromHex("#2B2B2B"),
                CornerRadius = 10,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = new StackLayout
                {
                    Children =
                    {
                        new Label { Text = command[1], TextColor = Color.White, FontSize = 16, HorizontalTextAlignment = TextAlignment.Center },
                        new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { yes, no } }
                    }
                }
            };
        }

        async void Answer(string answer)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Contains<PopupPage>(this))
                    await PopupNavigation.Instance.RemovePageAsync(this);
                // Raised after the removal, so handlers run with the popup gone. If the removal
                // throws, the event is skipped and the failure is logged under the action.
                OnButtonYesOrNoClickEvent?.Invoke(answer, iCardsImage);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ToFinishPopUp-" + Action + " " + ex.Message);
            }
        }

        public void UnSubScribleEvents()
        {
            // Drops every subscriber at once, so later answers raise nothing.
            OnButtonYesOrNoClickEvent = null;
        }
    }
}
