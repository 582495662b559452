/*
 * Code-behind of a page that shows career statistics for one game variant at a time. The
 * constructor builds the row template and routes the menu's ClubItemClicked key to ShowStatistics.
 * It then starts loading "CashGameTexas" without awaiting it. ShowStatistics has the profile view
 * model load the key, then writes five percentages into labels and the records into the list. When
 * the view model has no Career, the page keeps whatever it last showed.
 */
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Career
{
    /// <summary>
    /// The player's career statistics: pick a game variant in the menu, see its figures and the
    /// sessions played.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Career : ContentPage
    {
        private sealed partial class ReportRowTemplate
        {
            /// <summary>
            /// Set to the list view and this page when the row template is built.
            /// </summary>
            internal object[] parentValues;
        }

        ProfilePageViewModel vm = new ProfilePageViewModel();

        public Career()
        {
            InitializeComponent();
            // The template is assigned before ShowStatistics can set ItemsSource.
            ReportList.ItemTemplate = new DataTemplate(new ReportRowTemplate { parentValues = new object[] { ReportList, this } }.LoadDataTemplate);
            CareerMainMenu.ClubItemClicked += async key => await ShowStatistics(key);
            // Not awaited, so the constructor returns before any data arrives; ShowStatistics logs
            // its own failures.
            ShowStatistics("CashGameTexas");
        }

        public async Task ShowStatistics(string key)
        {
            try
            {
                await vm.ShowCareerStatistics(key);
                var career = vm.Career;
                if (career == null)
                    return;
                // Each figure is shown with a percent sign appended, so a VPIP of 23 shows as
                // "23%".
                lblVPIPValue.Text = career.VPIP + "%";
                lblPFRValue.Text = career.PFR + "%";
                lblWTSDValue.Text = career.WTSD + "%";
                lblThreeBetValue.Text = career.ThreeBet + "%";
                lblCBetValue.Text = career.CBet + "%";
                ReportList.ItemsSource = career.Records;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career-ShowStatistics " + ex.Message);
            }
        }

        async void OnInfoClick(object sender, EventArgs args)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new CareerNotice());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career-OnInfoClick " + ex.Message);
            }
        }

        async void OnBackClicked(object sender, EventArgs args)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career-OnBackClicked " + ex.Message);
            }
        }
    }
}
