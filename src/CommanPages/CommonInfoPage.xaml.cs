/*
 * Shows a popup with the header, message and button text given to the constructor. The touch
 * handler and the close handler both call ClosePopup, which removes the top popup from the
 * Rg.Plugins popup stack and logs any exception instead of throwing it.
 */
using System;
using Rg.Plugins.Popup.Animations;
using CallaLio.UtilityClasses;
using Xamarin.Forms;
using TouchEffect.EventArgs;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

namespace CallaLio.Views.CommanPages
{
    public partial class CommonInfoPage : PopupPage
    {
        #region "Constructor"
        public CommonInfoPage(string Header, string Content, string ButtonText)
        {
            // Must run before the labels are set, because the named XAML elements exist only after
            // it.
            InitializeComponent();
            HeaderLabel.Text = Header;
            ContentLabel.Text = Content;
            TextBtn.LabelText = ButtonText;
        }
        #endregion

        #region "Event"

        private void Handle_Btn(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        #endregion

        #region "Method"

        void OnBtnClosePopup(Object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            try
            {
                // Pops only when a popup is open, and removes whichever popup is on top, which may
                // not be this page.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception E)
            {
                ModCommon.TraceLog("Error CommonInfoPage ClosePopup " + E.Message + E.StackTrace);
            }
        }
        #endregion
    }
}
