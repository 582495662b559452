/*
 * Shows a popup listing the winner view model's PlayersWinningList in a collection view. The
 * constructor casts the passed object to that view model and binds it. The close handler raises
 * PopupClose, then removes the top popup from the Rg.Plugins popup stack.
 */
using System;
using System.Diagnostics;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;




using Rg.Plugins.Popup.Events;

using CallaLio.UtilityClasses;
using CallaLio.ViewModels.RummyGameTable;

namespace CallaLio.Views.Rummy.SubView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RummyDiscardedCardsPopup
    {
        private RummyWinnerViewModel Vm;


        public event CallaLio.Views.CocossharpGameTable.POPUPPAGES.PopupCloseDelegate PopupClose;

        public RummyDiscardedCardsPopup(object Obj)
        {
            try
            {
                // A wrong type is caught and logged, leaving Vm null; a null Obj also leaves Vm
                // null.
                Vm = (RummyWinnerViewModel)(Obj);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ObjGameTablesViewModel_WINNEROperations- RUMMY" + ex.Message.ToString() + ex.StackTrace);
            }

            try
            {
                InitializeComponent();
                this.BindingContext = Vm;

                // With Vm null this throws and is logged after InitializeComponent has run, so the
                // popup opens without list data.
                this.DiscardedCardsCollectionView.ItemsSource = Vm.PlayersWinningList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ObjGameTablesViewModel_WINNEROperations- InitializeComponent" + ex.Message.ToString() + ex.StackTrace);

            }

        }

        private void OnBtnClosePopup(Object sender, EventArgs args)
        {
            try
            {
                // Subscribers run while this popup is still on the stack.
                PopupClose?.Invoke();
                // PopAsync is skipped when no popup is open.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup OnBtnClosePopup "+ex.Message.ToString() + ex.StackTrace);
            }
        }


    }
}
