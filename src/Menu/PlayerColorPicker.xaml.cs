/*
 * Xamarin.Forms view that loads player colors into a flow list and lets the user pick one. The
 * constructor binds a private ProfilePageViewModel and starts an async load that fills
 * ColorItemList from vm._ChoosePlayerColor. Tapping an item marks only that item through
 * ImageOpacity2, stores its BackColor in vm.SelectedThemeColor and raises PlayerColorCommand with
 * that color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.UtilityClasses;
using static CallaLio.ViewModels.Profile.ProfilePageViewModel;
using CallaLio.ViewModels;
using CallaLio.ViewModels.Profile;

namespace CallaLio.Views.Menu
{
    public delegate void PlayerColorCommandDelegate(string theme);
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerColorPicker : ContentView
    {
        private ProfilePageViewModel vm = new ProfilePageViewModel();
        public event PlayerColorCommandDelegate PlayerColorCommand;
        public PlayerColorPicker()
        {
            // Set before InitializeComponent so the XAML bindings resolve against vm.
            BindingContext = vm;
            InitializeComponent();
            GetPColorList();
        }
        /// <summary>
        /// Because this is async void, the constructor does not wait for it, so the list source is
        /// set only after ShowPlayerColorList finishes.
        /// </summary>
        public async void GetPColorList()
        {
            await vm.ShowPlayerColorList();
            ColorItemList.FlowItemsSource = vm._ChoosePlayerColor;
        }

        void ColorItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                ColorTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerColorPicker-ItemTapped " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// ObjTemp is dynamic, so a tapped item without ImageOpacity2 fails at runtime, and the
        /// catch below logs the error.
        /// </summary>
        void ColorTapped(dynamic ObjTemp)
        {
            try
            {
                // Clearing every item first leaves the tapped item as the only one marked with 1.
                foreach (var item in vm._ChoosePlayerColor)
                {
                    item.ImageOpacity2 = 0;
                }
                ObjTemp.ImageOpacity2 = 1;
                List<string> _checkThemeSelected = vm._ChoosePlayerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
                List<string> _getThemeColor = vm._ChoosePlayerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.BackColor).ToList();
                if (_checkThemeSelected.Count > 0)
                {
                    var themeSelected = _checkThemeSelected[0];
                    vm.SelectedThemeColor = _getThemeColor[0];
                    // Subscribers receive the BackColor, not the SoundID.
                    PlayerColorCommand?.Invoke(vm.SelectedThemeColor);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerColorPicker-BankListItemTapped " + ex.Message.ToString());
            }

        }

    }
}
