/*
 * Shows dealer colour swatches loaded by a ProfilePageViewModel and reports which one the user
 * picks. The constructor starts the list load, and the swatches appear once it finishes. A tap
 * marks only the tapped swatch through ImageOpacity2. It then stores that swatch's BackColor in
 * the view model and raises DealerColorCommand with it.
 */
using CallaLio.ViewModels.Profile;
using DLToolkit.Forms.Controls;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CallaLio.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DealerColorPicker : ContentView
    {
        public delegate void DealerColorCommandDelegate(string Option);
        public event DealerColorCommandDelegate DealerColorCommand;
        /// <summary>
        /// This one instance is the binding context, the list source and the holder of the chosen
        /// colour for every method here.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();

        #region Constructor
        public DealerColorPicker()
        {
            BindingContext = vm;
            InitializeComponent();
            // This call is not awaited, so the constructor returns before the list is filled.
            GetDColorList();
        }
        #endregion
        #region  Get dealer color list
        public async void GetDColorList()
        {
            await vm.ShowDealerColorList();
            // The source is assigned only after ShowDealerColorList completes, so the list stays
            // empty until then.
            ColorItemList.FlowItemsSource = vm._ChooseDealerColor;
        }
        #endregion

        private void ColorItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null) return;
                ColorTapped(e.Item);
            }
            catch(Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message.ToString());
            }
        }

        private void ColorTapped(object ObjTemp)
        {
            try
            {
                // Every swatch is reset to 0 before the tapped one is set to 1, so only one stays
                // marked. Tapping the third of five swatches leaves four at 0 and one at 1.
                foreach (ProfilePageViewModel.AllSoundType item in vm._ChooseDealerColor)
                {
                    item.ImageOpacity2 = 0;
                }
                ((dynamic)ObjTemp).ImageOpacity2 = 1;

                // The event fires only when some item ended with opacity 1; selectedColors[0] is that swatch's
                // colour.
                var selectedIds = vm._ChooseDealerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
                var selectedColors = vm._ChooseDealerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.BackColor).ToList();
                if (selectedIds.Count > 0)
                {
                    vm. SelectedDealerColor = selectedColors[0];
                    // Subscribers receive the BackColor string, and nothing is raised when there
                    // are none.
                    DealerColorCommand?.Invoke(vm.SelectedDealerColor);
                }
            }
            catch (Exception ex) { UtilityClasses.ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString()); }
        }
    }
}
