/*
 * Shows a popup with three language checkboxes that are kept mutually exclusive, and English is
 * checked each time the page appears. Choosing one checkbox clears the other two. The save, cancel
 * and close handlers all end in ClosePopup, which removes the page from the popup stack only while
 * it is still on it. Exceptions are either swallowed or written to the trace log.
 */
using CallaLio.LanguageHelpers;
using CallaLio.UtilityClasses;
using CallaLio.Views.GameTables.SubViews;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;

namespace CallaLio.Views.CommanPages
{
    public partial class MultiLanguagePopup : PopupPage
    {
        public MultiLanguagePopup()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The previous selection is not kept, so English is checked again whenever the
                // popup is shown.
                chkEnglish.IsChecked = true;
            }
            catch (Exception)
            {
            }
        }
        private void CSTRadioButton_OnCheckedChanged(string arg1, bool arg2)
        {
            try
            {
                // arg1 is compared with the three language names, and any other value leaves every
                // checkbox unchanged. For example, "Hebrew" sets chkHebrew to true and sets
                // chkEnglish and chkSpanish to false.
                switch (arg1)
                {
                    case "English":
                        chkEnglish.IsChecked = true;
                        chkHebrew.IsChecked = false;
                        chkSpanish.IsChecked = false;
                        break;
                    case "Hebrew":
                        chkHebrew.IsChecked = true;
                        chkEnglish.IsChecked = false;
                        chkSpanish.IsChecked = false;
                        break;
                    case "Spanish":
                        chkSpanish.IsChecked = true;
                        chkEnglish.IsChecked = false;
                        chkHebrew.IsChecked = false;
                        break;
                }
            }
            catch (Exception)
            {
            }

        }
        private void OnSaveBtn(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Save shows this long toast and then closes the popup, without reading which
                // checkbox is selected.
                CustomToast.LongMessage("Unable to set language");
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage OnBtnYes " + ex.Message.ToString());
            }
        }
        private void OnCancelBtn(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage OnBtnYes " + ex.Message.ToString());
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            try
            {
                // The Contains check stops a second close request from removing a page that is no
                // longer on the stack. RemovePageAsync is not awaited, so ClosePopup returns
                // before the removal finishes.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage ClosePopup " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as not handled by this page.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This detaches the visual tree once the page leaves the screen. The content is built
            // only in the constructor, so each showing needs a new instance.
            this.Content = null;

        }

        public event CocossharpGameTable.POPUPPAGES.PopupCloseDelegate PopupClose;

    }
}
