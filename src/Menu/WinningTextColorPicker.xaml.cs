/*
 * Shows a tappable list of winning-text colours and reports the chosen one. The constructor binds
 * a profile view model, builds the XAML, then starts loading the colours into the flow list
 * without waiting. A tap marks only the tapped item through ImageOpacity2, stores its BackColor as
 * the view model's theme colour, and raises WinningColorCommand with it. Errors are logged rather
 * than thrown.
 */
using System;
using System.Linq;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WinningTextColorPicker : ContentView
    {
        #region ---=== Properties ===---
        public event WinningTextColorCommandDelegate WinningColorCommand;
        ProfilePageViewModel vm = new ProfilePageViewModel();
        #endregion

        #region ---=== Methods ===---
        public async void GetWTColorList()
        {
            await vm.ShowWinningTextColorList();
            ColorItemList.FlowItemsSource = vm._ChooseWinningTextColor; 
        }

        public WinningTextColorPicker()
        {
            // Set before the XAML is built, so its bindings start against this view model.
            BindingContext = vm;
            InitializeComponent();
            // Not awaited, so the list appears once ShowWinningTextColorList finishes.
            GetWTColorList();
        }

        void ColorItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                // Ignores taps that carry no item.
                if (e.Item == null)
                    return;
                ColorTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WinningTextColorPicker-ItemTapped " + ex.Message);
            }
        }

        void ColorTapped(object ObjTemp)
        {
            try
            {

                // Clearing every marker first leaves at most the tapped item with opacity 1.
                foreach (var item in vm._ChooseWinningTextColor)
                {
                    item.ImageOpacity2 = 0;
                }
                ((dynamic)ObjTemp).ImageOpacity2 = 1;
                var LstSelected = vm._ChooseWinningTextColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
                var lstSelectedColor =
                    vm._ChooseWinningTextColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.BackColor).ToList();
                // This is empty when the tapped object is not in the list, and then nothing is
                // stored or raised.
                if (LstSelected.Count > 0)
                {
                    var _selected = LstSelected[0];
                    vm.SelectedThemeColor = lstSelectedColor[0];
                    // Raised only if a handler is attached.
                    WinningColorCommand?.Invoke(vm.SelectedThemeColor);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WinningTextColorPicker-BankListItemTapped " + ex.Message);
            }
        }


        #endregion
    }
}
