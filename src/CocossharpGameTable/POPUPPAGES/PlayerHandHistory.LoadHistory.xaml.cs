/*
 * Fills the hand-history popup. When the list has entries, it shows the hand labels (and the
 * tournament id only in tournament mode), passes the blinds and tournament id to the view model,
 * binds the list and opens the first entry. Otherwise it hides the details and list areas and
 * shows the no-hands label.
 */
using CallaLio.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        private async Task LoadHandHistory()
        {
            try
            {
                if (objHandHistoryList.Count > 0)
                {
                    lblNoHandsPlayed.IsVisible = false;
                    lblHandNumber.IsVisible = true;
                    lblHandBlinds.IsVisible = true;
                    if (IsTourney)
                    {
                        lblTourId.IsVisible = true;
                    }
                    vm.HHCurentHandBlinds = Blinds;
                    vm.HHTourId = TourneyId;
                    HandHistoryListview.ItemsSource = objHandHistoryList;
                    // HandNumber is bound at runtime through dynamic, so a first item without that
                    // member throws and falls into the catch below.
                    int newval = Convert.ToInt32(((dynamic)objHandHistoryList[0]).HandNumber);
                    OnHandTap(newval);
                }
                else
                {
                    LastHandDetails.IsVisible = false;
                    HandHistoryListGrid.IsVisible = false;
                    lblNoHandsPlayed.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced, not rethrown, so the popup stays open in whatever
                // partial state was reached.
                ModCommon.TraceLog(string.Format("Hand History LoadHandHistory() {0} {1}", ex.Message, ex.StackTrace));
            }
        }
    }
}
