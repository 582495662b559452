/*
 * Shows one feedback entry's type and message in a popup bound to a fresh profile view model,
 * which the constructor fills from the passed object; the close button pops the top popup.
 */
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.ViewModels.Profile;

namespace CallaLio.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailedFeedbackMessage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private ProfilePageViewModel vm = new ProfilePageViewModel();
        public DetailedFeedbackMessage(object obj)
        {
            BindingContext = vm;
            InitializeComponent();
            // The argument is read dynamically, so an object lacking FeedbackTypeDetail or Message
            // throws at runtime.
            vm.FeedbackType = ((dynamic)obj).FeedbackTypeDetail;
            vm.FeedbackMessage = ((dynamic)obj).Message;
        }

        #region Button Event Functions

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Popping only when a popup exists avoids popping an empty stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-OnBtnClosePopup " + ex.Message);
            }
        }
        #endregion
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press to default handling.
            return false;
        }

    }
}
