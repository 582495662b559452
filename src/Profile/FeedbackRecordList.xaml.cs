/*
 * A popup page that loads the user's feedback records through ProfilePageViewModel and shows them
 * in FeedBackListView. Tapping a record opens a DetailedFeedbackMessage popup for it, and the
 * close button pops the top popup. The view model is both the binding context and the data source,
 * so the list loads from the same instance the XAML binds to.
 */
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Profile;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackRecordList : PopupPage
    {
        CallaLio.Models.FeedBackData _FeedBackData;
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public FeedbackRecordList()
        {
            BindingContext = vm;
            InitializeComponent();
            // GetFeedBackList is async void, so the constructor returns before the list arrives
            // and the items appear later.
            GetFeedBackList();
        }
        public async void GetFeedBackList()
        {
            try
            {
                _FeedBackData=await vm.BindFeedBackList();
                // A null result leaves ItemsSource unset, so the list stays empty.
                if(_FeedBackData!=null)
                    FeedBackListView.ItemsSource = _FeedBackData.ObjFeedBackList;
            }
            catch (Exception ex)
            {

            }
        }
        private void OnItemTapFeedBack(object sender, ItemTappedEventArgs g)
        {
            try
            {
                if (g.Item == null) return;
                OnFeedbackTap(g.Item);
            }
            catch (Exception ex)
            {

            }
        }

        bool IsClicked;
        public async void OnFeedbackTap(object TempObj)
        {
            try
            {
                // The flag stays set until PushAsync completes, so fast repeated taps push only
                // one detail popup.
                if (!IsClicked)
                {
                    IsClicked = true;
                    // The dynamic cast makes the DetailedFeedbackMessage constructor be chosen at
                    // runtime from the tapped item's actual type.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new DetailedFeedbackMessage((dynamic)TempObj));
                    IsClicked = false;
                }
                   

            }
            catch (Exception ex)
            {

            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Checking the stack count first means the call pops nothing when no popup is
                // open.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }

            }
            catch
            {

            }
        }
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
