/*
 * Shows a round's results in a popup, counting down once per second and closing itself at zero or
 * when a button is pressed. The constructor that takes the view model binds it and starts the
 * timer. CountDown lowers the view model's CountDownTime and mirrors it into a label. The
 * countdown and every button reach ClosePopup, which sets IsClosed and removes the page from the
 * popup stack. The rejoin Yes and No buttons report their choice through PopupCommand before
 * closing.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.RummyGameTable;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;

namespace CallaLio.Views.Rummy.SubView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WINNERPopUpPage
    {
        /// <summary>
        /// Raised only with "REJOINYES" or "REJOINNO"; the Ok and close buttons raise nothing.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;

        private RummyWinnerViewModel Vm;
        /// <summary>
        /// Set by ClosePopup and read by CountDown, so the timer stops on its next tick.
        /// </summary>
        private bool IsClosed;

        public WINNERPopUpPage() => InitializeComponent();

        /// <summary>
        /// The round's results: each player's row, the joker, the hand ID, and the seconds until
        /// the next game, counted down; the popup closes at 0.
        /// </summary>
        public WINNERPopUpPage(RummyWinnerViewModel ObjWinnerViewModel) : this()
        {
            try
            {
                Vm = ObjWinnerViewModel;
                BindingContext = Vm;
                WinnerListview.ItemsSource = Vm.PlayersWinningList;
                Device.StartTimer(TimeSpan.FromSeconds(1), CountDown);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WINNERPopUpPage " + ex.Message + ex.StackTrace);
            }
        }

        bool CountDown()
        {
            try
            {
                // Returning false ends Device.StartTimer's repetition, so a popup closed by a
                // button stops ticking.
                if (IsClosed)
                    return false;
                // Clamped at zero: from 3 the ticks show 2, 1, 0 and the third tick closes; a
                // starting 0 closes on the first tick.
                Vm.CountDownTime = Math.Max(0, Vm.CountDownTime - 1);
                CountDownTimeForClose.Text = Vm.CountDownTime.ToString();
                if (Vm.CountDownTime > 0)
                    return true;
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WINNERPopUpPage-CountDown " + ex.Message);
            }
            // Reached after closing or after an exception, and either way the timer stops.
            return false;
        }

        /// <summary>
        /// Shows the rejoin panel with the winner's line: for a tournament its text and Ok, else
        /// "Do you want to play another game?" with Yes and No.
        /// </summary>
        public void ShowRejoinPanel(string tourneyText, bool show, string winnerInfo)
        {
            try
            {
                DealerWinInfo.Text = winnerInfo;
                // A null or empty tourneyText picks the Yes/No layout; only show decides whether
                // the panel appears.
                bool isTourney = !string.IsNullOrEmpty(tourneyText);
                lblTournamentTxt.Text = tourneyText;
                lblTournamentTxt.IsVisible = BtnRejoinOk.IsVisible = isTourney;
                lblgameTxt.IsVisible = BtnRejoinYes.IsVisible = BtnRejoinNo.IsVisible = !isTourney;
                RejoinPanel.IsVisible = show;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WINNERPopUpPage-ShowRejoinPanel " + ex.Message);
            }
        }

        void OnBtnRejoinYes(object sender, EventArgs args)
        {
            PopupCommand?.Invoke("REJOINYES");
            ClosePopup();
        }

        void OnBtnRejoinNo(object sender, EventArgs args)
        {
            PopupCommand?.Invoke("REJOINNO");
            ClosePopup();
        }

        void OnBtnRejoinOk(object sender, EventArgs args) => ClosePopup();

        void OnBtnClosePopup(object sender, EventArgs args) => ClosePopup();

        void ClosePopup()
        {
            try
            {
                IsClosed = true;
                // A second close, such as a button pressed after the countdown ends, removes
                // nothing; the removal is not awaited.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WINNERPopUpPage-ClosePopup " + ex.Message);
            }
        }
    }
}
