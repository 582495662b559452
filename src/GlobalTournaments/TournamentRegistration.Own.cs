/*
 * Registers the player for one tournament from a popup. The opener sets TourID before the page
 * appears. OnAppearing copies TourID into the view model and fetches the player's registration
 * status. OnOK reuses that status, or fetches it itself if it is still null, and then sends the
 * registration commands over the app's socket. The four payment options behave as exclusive radio
 * pairs switched by ShowPicked, and the ticket picker copies its choice into the view model. Every
 * way out, Deposit included, goes through ClosePopup.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Tournament;
using CallaLio.Views.ActionButton;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CallaLio.Views.GlobalTournaments
{
    /// <summary>
    /// Paying for a poker tournament (its opener sets TourID): the buy-in beside the player's
    /// chips, tourney chips and VIP points; OK registers, Deposit opens the cashier.
    /// </summary>
    public partial class TournamentRegistration
    {
        private Label TournamentFeesLbl;
        private Image ImgClosePopup;
        private Label lblTbuyIn;
        private Label lblTAvailable;
        private Image PopupBG;
        private Image PayCashBtn1;
        private Image PayCashBtn2;
        private Label LblPayCash;
        private Image TourneyChipsBtn1;
        private Image TourneyChipsBtn2;
        private Label LblTournyChips;
        private Image VIPPointsBtn1;
        private Image VIPPointsBtn2;
        private Label LblVIPPoints;
        private Image UseTicketsBtn1;
        private Image UseTicketsBtn2;
        private Label LblUseTickets;
        private BoxView PicketBtn;
        private Label LblTicketName;
        private Image IconSort;
        private Picker TicketPicker;
        private SubmitImage BtnDeposit;
        private SubmitImage BtnCancel;
        private SubmitImage BtnOk;
        private BoxView Bx_Note;
        private Label LblAvailableTicket;

        /// <summary>
        /// This is built with id 0 when the field initialises, before TourID is known; OnAppearing
        /// then sets its TourID from this page's field.
        /// </summary>
        readonly TournamentViewModel tvm = new TournamentViewModel(0);
        /// <summary>
        /// This stays null until OnAppearing's fetch completes; OnOK fetches the status itself when
        /// it is still null.
        /// </summary>
        TourRegData playerRegStatus;
        /// <summary>
        /// The opener must set this before the page appears, because OnAppearing reads it.
        /// </summary>
        public int TourID;
        /// <summary>
        /// This is true from OnAppearing until OnDisappearing, and other code can read it.
        /// </summary>
        public bool IsPageOpen;

        public TournamentRegistration()
        {
            InitializeComponent();
            BindingContext = tvm;
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                IsPageOpen = true;
                tvm.TourID = TourID;
                playerRegStatus = await tvm.GetTournamentRegStatus(TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration-OnAppearing " + ex.Message);
            }
        }

        /// <summary>Shows the picked option's second radio image, the others' first.</summary>
        void ShowPicked(Image picked)
        {
            // Each pair is (unpicked image, picked image), and only the pair whose second image is
            // the argument turns on. For example, ShowPicked(VIPPointsBtn2) hides VIPPointsBtn1,
            // shows VIPPointsBtn2 and turns the other three pairs back to unpicked.
            foreach (var pair in new[] { (PayCashBtn1, PayCashBtn2), (TourneyChipsBtn1, TourneyChipsBtn2), (VIPPointsBtn1, VIPPointsBtn2), (UseTicketsBtn1, UseTicketsBtn2) })
            {
                bool on = pair.Item2 == picked;
                pair.Item1.Opacity = on ? 0 : 1;
                pair.Item2.Opacity = on ? 1 : 0;
            }
            // The ticket chooser box and its sort icon show only while Use Tickets is the picked
            // option.
            bool tickets = picked == UseTicketsBtn2;
            PicketBtn.IsVisible = tickets;
            IconSort.IsVisible = tickets;
        }

        void OnPayCash(object sender, EventArgs e) => ShowPicked(PayCashBtn2);
        void OnPayTourneyChips(object sender, EventArgs e) => ShowPicked(TourneyChipsBtn2);
        void OnPayVIPPoints(object sender, EventArgs e) => ShowPicked(VIPPointsBtn2);
        void OnUseTickets(object sender, EventArgs e) => ShowPicked(UseTicketsBtn2);

        void OnTapSelectTicket(object sender, EventArgs e)
        {
            try
            {
                // Focusing the picker opens its selection list, so tapping the box acts as the
                // picker's trigger.
                TicketPicker.Focus();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration-OnTapSelectTicket " + ex.Message);
            }
        }

        void TicketPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when nothing is picked; that case keeps the previous
                // TicketName.
                if (TicketPicker.SelectedIndex >= 0)
                    tvm.TicketName = Convert.ToString(TicketPicker.Items[TicketPicker.SelectedIndex]);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration-TicketPicker_SelectedIndexChanged " + ex.Message);
            }
        }

        /// <summary>Registers as TournamentAlert does: REGISTERPLAYER (RM when there is a buy-in), then CREDITINFO.</summary>
        async void OnOK(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // This covers an OK tap that comes before OnAppearing's fetch has finished.
                if (playerRegStatus == null)
                    playerRegStatus = await tvm.GetTournamentRegStatus(TourID);
                // Only REGALWD "Y" lets the player register. Any other value, null included, gets
                // the already-registered toast.
                if (playerRegStatus.REGALWD == "Y")
                {
                    string money = Convert.ToDouble(playerRegStatus.MinLimit) == 0 ? "O" : "RM";
                    // The command is tab-separated and ends in a newline. For tour 42 with no
                    // buy-in it carries REGISTERPLAYER, 42, the user's e-mail, FREEROLLTICKET, R,
                    // OS-AM-AN-TR-PC, O.
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("REGISTERPLAYER\t{0}\t{1}\tFREEROLLTICKET\tR\tOS-AM-AN-TR-PC\t{2}\n", TourID, App.objMainUserViewModel.UserEmail, money));
                    // CREDITINFO goes out on the same socket right after the registration, in that
                    // order, before the popup closes.
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("CREDITINFO\n");
                    await ClosePopup();
                }
                else
                {
                    CustomToast.ShortMessage("You are already Registered for this tournament");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration-OnOK " + ex.Message);
            }
        }

        async void OnBtnDepositClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The popup closes before the cashier opens. A CashierHomePage already on top of
                // the main page's modal stack is not pushed again.
                await ClosePopup();
                var navigation = Application.Current.MainPage.Navigation;
                if (navigation.ModalStack.Count == 0 || navigation.ModalStack[navigation.ModalStack.Count - 1].GetType() != typeof(Cashier.CashierHomePage))
                    await navigation.PushModalAsync(new Cashier.CashierHomePage("DEPOSIT"));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration-OnBtnDepositClick " + ex.Message);
            }
        }

        async void OnBtnCancel(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            await ClosePopup();
        }

        async void OnBtnClosePopup(object sender, EventArgs e)
        {
            await ClosePopup();
        }

        async Task ClosePopup()
        {
            try
            {
                // The Contains check turns a second close, such as Cancel tapped just after OK,
                // into a no-op.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration-ClosePopup " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
