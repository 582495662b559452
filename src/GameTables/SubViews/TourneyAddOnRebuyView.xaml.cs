/*
 * A tournament pop-up that offers a rebuy or an add-on for a limited time and counts down the
 * seconds left. LoadTourneyAddonRebuyInfo takes the incoming data, picks the Rebuy or Add on
 * panel, fills its labels and starts a one-second timer. UpdateTime counts the shared timeLeft
 * down on each tick. ClosePopup hides the view once the countdown runs out, after a purchase
 * button is handled, or when the close button is pressed. The buttons report the player's choice
 * to the host through PopupCommand as a one-element string array.
 */
using System;
using System.Globalization;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyAddOnRebuyView : ContentView
    {
        /// <summary>
        /// Raised with a single command string ("REBUYBREAK1", "REBUYBREAK2", "ADDON" or "DEPOSIT")
        /// for the host to act on.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;
        /// <summary>
        /// Countdown text shown in the view, starting at "0" until data is loaded.
        /// </summary>
        public static readonly BindableProperty TimerCountProperty = BindableProperty.Create("TimerCount", typeof(string), typeof(TourneyAddOnRebuyView), "0", BindingMode.OneWay);
        public string TimerCount
        {
            get { return (string)GetValue(TimerCountProperty); }
            set { SetValue(TimerCountProperty, value); }
        }
        public static readonly BindableProperty IsVisibleRebuyProperty = BindableProperty.Create("IsVisibleRebuy", typeof(bool), typeof(TourneyAddOnRebuyView), false, BindingMode.OneWay);
        public bool IsVisibleRebuy
        {
            get { return (bool)GetValue(IsVisibleRebuyProperty); }
            set { SetValue(IsVisibleRebuyProperty, value); }
        }
        public static readonly BindableProperty IsVisibleAddOnProperty = BindableProperty.Create("IsVisibleAddOn", typeof(bool), typeof(TourneyAddOnRebuyView), false, BindingMode.OneWay);
        public bool IsVisibleAddOn
        {
            get { return (bool)GetValue(IsVisibleAddOnProperty); }
            set { SetValue(IsVisibleAddOnProperty, value); }
        }
        public static readonly BindableProperty IsEnableRebuy1Property = BindableProperty.Create("IsEnableRebuy1", typeof(bool), typeof(TourneyAddOnRebuyView), false, BindingMode.OneWay);
        public bool IsEnableRebuy1
        {
            get { return (bool)GetValue(IsEnableRebuy1Property); }
            set { SetValue(IsEnableRebuy1Property, value); }
        }
        public static readonly BindableProperty IsEnableRebuy2Property = BindableProperty.Create("IsEnableRebuy2", typeof(bool), typeof(TourneyAddOnRebuyView), false, BindingMode.OneWay);
        public bool IsEnableRebuy2
        {
            get { return (bool)GetValue(IsEnableRebuy2Property); }
            set { SetValue(IsEnableRebuy2Property, value); }
        }
        /// <summary>
        /// Opacity of the second rebuy button: 1 when a second rebuy is offered, 0.5 when it is
        /// not.
        /// </summary>
        public static readonly BindableProperty Rebuy2OpacityProperty = BindableProperty.Create("Rebuy2Opacity", typeof(double), typeof(TourneyAddOnRebuyView), 0.5d, BindingMode.OneWay);
        public double Rebuy2Opacity
        {
            get { return (double)GetValue(Rebuy2OpacityProperty); }
            set { SetValue(Rebuy2OpacityProperty, value); }
        }

        /// <summary>
        /// Data for the offer currently shown, replaced on each load and read again by the tick
        /// handler and the add-on handler.
        /// </summary>
        public TournamentRebuyAddOnData ObjTourneyRebuyData = new TournamentRebuyAddOnData();
        CurrencyConverter ObjCurrencyConverter = new CurrencyConverter();

        /// <summary>
        /// The timer raises Elapsed off the UI thread, so each handler marshals its work through
        /// Device.BeginInvokeOnMainThread.
        /// </summary>
        System.Timers.Timer _timer = new System.Timers.Timer();
        /// <summary>
        /// Time left in the countdown, shared between the load and the tick handler.
        /// </summary>
        TimeSpan timeLeft;
        public TourneyAddOnRebuyView()
        {
            // The view binds to its own properties, so the XAML can read TimerCount, the
            // visibility flags and the enable flags directly.
            BindingContext = this;
            InitializeComponent();
            IsVisibleRebuy = false;
            IsVisibleAddOn = false;
        }

        public void LoadTourneyAddonRebuyInfo(TournamentRebuyAddOnData ObjTempDataData)
        {
            try
            {
                // All of the setup runs on the UI thread because it writes labels and bindable
                // properties.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsVisibleRebuy = false;
                        IsVisibleAddOn = false;
                        // Both panels are hidden first, so a header that is neither "Rebuy" nor
                        // "Add on" leaves nothing shown.
                        ObjTourneyRebuyData = ObjTempDataData;
                        // ClosePopup sets the timer to null, so a later load needs a fresh timer
                        // here.
                        if (_timer == null)
                            _timer = new System.Timers.Timer();
                        TimerCount = string.Format("{0} sec", ObjTourneyRebuyData.TotalTime);
                        TimeSpan timeSpan = new TimeSpan();

                        // Header matching is exact and case-sensitive.
                        if (ObjTourneyRebuyData.HeaderText == "Rebuy")
                        {
                            IsVisibleRebuy = true;
                            lblDeactivateRebuyMsg.IsVisible = false;
                            IsEnableRebuy1 = true;
                            IsEnableRebuy2 = true;
                            Rebuy2Opacity = 1;
                            // The second rebuy button starts enabled and is dimmed and disabled
                            // only when IsTwiseRebuy is false.
                            if (!ObjTourneyRebuyData.IsTwiseRebuy)
                            {
                                IsEnableRebuy2 = false;
                                Rebuy2Opacity = 0.5;
                            }

                            lblTourneyPopupHeader.Text = ObjTourneyRebuyData.HeaderText;
                            // The eligible balance goes through the currency converter with the
                            // app's custom culture, while the rebuy cost is shown as received.
                            lblEligibleBalanceValue.Text = "₹ " + (string)ObjCurrencyConverter.Convert(ObjTourneyRebuyData.EligibleBalance, typeof(string), null, App.CustCultureInfo);
                            lblRebuyCostValue.Text = "₹ " + ObjTourneyRebuyData.RubuyCost;
                            lblChipsToAddValue.Text = ObjTourneyRebuyData.ChipsToAdded;
                            lblTotalRebuyValue.Text = ObjTourneyRebuyData.TotalRebuys;
                            // A deactivated rebuy disables both buttons, including the second one,
                            // and shows the message label.
                            if (ObjTourneyRebuyData.IsDeactivateRebuy)
                            {
                                lblDeactivateRebuyMsg.IsVisible = true;
                                IsEnableRebuy1 = false;
                                IsEnableRebuy2 = false;
                            }
                            // If TotalTime cannot be converted to an integer, the exception goes
                            // to the catch below, and the timer is not started.
                            timeSpan = TimeSpan.FromSeconds(Convert.ToInt32(ObjTourneyRebuyData.TotalTime));
                        }
                        else if (ObjTourneyRebuyData.HeaderText == "Add on")
                        {
                            IsVisibleAddOn = true;
                            lblTourneyPopupHeader.Text = ObjTourneyRebuyData.HeaderText;
                            lblMessage.Text = "Do you want to buy add on " + ObjTourneyRebuyData.AddOnChips + " chips for " + ObjTourneyRebuyData.AddOnAmount + "?";
                            timeSpan = TimeSpan.FromSeconds(Convert.ToInt32(ObjTourneyRebuyData.TotalTime));
                        }

                        // The span is formatted to hh:mm:ss and then parsed back. For example, a
                        // TotalTime of 90 becomes "00:01:30", which parses back to one minute and
                        // thirty seconds.
                        string str = timeSpan.ToString(@"hh\:mm\:ss");
                        timeLeft = TimeSpan.ParseExact(str, @"hh\:mm\:ss", CultureInfo.InvariantCulture);

                        // The tick is one second, which matches the one-second step taken off
                        // timeLeft on each tick.
                        _timer.Interval = 1 * 1000;
                        _timer.Elapsed += UpdateTime;
                        _timer.Start();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error TourneyAddOnRebuyView " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Handles each timer tick. It takes one second off timeLeft, refreshes TimerCount and
        /// closes the pop-up when the minute and second parts both reach zero.
        /// </summary>
        private void UpdateTime(Object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
            try
            {
                timeLeft = timeLeft.Subtract(TimeSpan.FromSeconds(1));
                // Rebuy shows only the seconds part, while add-on shows minutes and seconds. For
                // example, 00:01:29 displays as "01:29 sec" for an add-on.
                if (ObjTourneyRebuyData.HeaderText == "Rebuy")
                {
                    TimerCount = timeLeft.ToString(@"ss") + " sec";
                }
                else
                {
                    TimerCount = timeLeft.ToString(@"mm\:ss") + " sec";
                }

                // Only the minute and second parts are checked, so the hours part of timeLeft
                // plays no role in closing.
                if (timeLeft.Minutes == 0 && timeLeft.Seconds == 0)
                {
                    ClosePopup();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-UpdateTime " + ex.Message.ToString());
            }
            });
        }

        /// <summary>
        /// Sends the first rebuy choice to the host and then closes the pop-up, which also stops
        /// the countdown.
        /// </summary>
        async void OnBtnRebuy1(object sender, EventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new String[] { "REBUYBREAK1" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnRebuy1 " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sends the second rebuy choice to the host and then closes the pop-up. This button is
        /// disabled unless a second rebuy is offered.
        /// </summary>
        async void OnBtnRebuy2(object sender, EventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new String[] { "REBUYBREAK2" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnRebuy2 " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sends the add-on choice only when the player's chips cover the add-on amount. Otherwise
        /// it shows a toast and leaves the pop-up open.
        /// </summary>
        void OnBtnAddOn(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The comparison is greater-or-equal. For example, with 500 chips and an
                // AddOnAmount of "500", the add-on goes ahead.
                if (App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(ObjTourneyRebuyData.AddOnAmount))
                {
                    PopupCommand?.Invoke(new String[] { "ADDON" });
                    ClosePopup();
                }
                else
                {
                    CustomToast.ShortMessage("You do not have enough chips for ADD ON. Please click on Deposit to add funds for ADD ON");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnAddOn " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Asks the host to open the deposit flow. The pop-up is left open, so the countdown keeps
        /// running.
        /// </summary>
        void OnBtnDeposit(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Sets the main view model's back-button flag before the host receives the
                // command.
                App.objMainUserViewModel.isBackBtnVisible = true;
                PopupCommand?.Invoke(new String[] { "DEPOSIT" });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnDeposit " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Lets the player dismiss the offer without sending any command.
        /// </summary>
        void OnBtnClosePopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Hides the view and stops and drops the timer on the UI thread. It can be called from the
        /// tick handler, the buttons or the host.
        /// </summary>
        public void ClosePopup()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsVisible = false;
                        if (_timer != null)
                            _timer.Stop();
                        // A null timer makes the next load create a new one.
                        _timer = null;
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error TourneyAddOnRebuyView-ClosePopup INNER " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-ClosePopup " + ex.Message.ToString());
            }
        }
    }
}
