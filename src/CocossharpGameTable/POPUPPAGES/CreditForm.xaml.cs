/*
 * Runs a buy-in popup for a game table. It shows a range slider bounded by the player's available
 * credit and the table's minimum and maximum buy-in limits, can count down and close itself, and
 * reports the user's choice through PopupCommand as a string array whose first element names the
 * action: "CREDIT", "SEATONTABLE" or "CLOSECREDITPOPUP". The caller must set ObjCreditBox before
 * the page appears, because OnAppearing reads it to build the slider. Each exit path stops and
 * nulls the shared timer and clears IsPageOpen. The submit handlers share ClickCounter, so only
 * the first accepted tap sends a command.
 */
using System;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.ActionButton;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditForm : PopupPage, IDisposable
    {

        /// <summary>
        /// Holds the credit, table credit, limits, seat number and IsManually flag that every
        /// handler reads; it is dereferenced without a null check.
        /// </summary>
        public AskCreditData ObjCreditBox;
        /// <summary>
        /// Bindable height used by the XAML; it defaults to 90.0, and the constructor overwrites it
        /// with 630.
        /// </summary>
        public static readonly BindableProperty _BalanceBGHeight = BindableProperty.Create(nameof(BalanceBGHeight), typeof(double), typeof(CreditForm), 90.0, propertyChanged: null);

        /// <summary>
        /// Raised when the form finishes a submit or auto-close, and again from OnDisappearing.
        /// </summary>
        public event PopupCloseDelegate PopupClose;
        /// <summary>
        /// Receives the string-array commands built by the button handlers; element 1 is always the
        /// user's email.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;

        /// <summary>
        /// A System.Timers.Timer, so Elapsed fires on a pool thread and UpdateTime must marshal UI
        /// work to the main thread. Exit paths set it to null, and LoadCreditSetting recreates it
        /// when needed.
        /// </summary>
        Timer _timer = new Timer();
        /// <summary>
        /// Countdown remainder, decremented by one second on each Elapsed tick.
        /// </summary>
        TimeSpan timeLeft;
        public double BalanceBGHeight
        {
            get => (double)GetValue(_BalanceBGHeight);
            set => SetValue(_BalanceBGHeight, value);
        }

        /// <summary>
        /// Bindable width with a default of 630.0, overwritten with 90 in the constructor.
        /// </summary>
        public static readonly BindableProperty _BalanceBGWidth = BindableProperty.Create(nameof(BalanceBGWidth), typeof(double), typeof(CreditForm), 630.0, propertyChanged: null);
        /// <summary>
        /// Cleared by every close path; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Chooses between "CREDIT" (already seated) and "SEATONTABLE" in the min/max shortcuts,
        /// and enables the below-minimum reload in confirm.
        /// </summary>
        public bool IsSeated = false;
        /// <summary>
        /// Countdown length in seconds; it becomes the seconds field of a parsed TimeSpan.
        /// </summary>
        int timeToWait = 30;
        CurrencyConverter ObjCurrencyConverter = new CurrencyConverter();
        BigNumberToKMBConverter ObjBigNumberToKMBConverter = new BigNumberToKMBConverter();
        public double BalanceBGWidth
        {
            get => (double)GetValue(_BalanceBGWidth);
            set => SetValue(_BalanceBGWidth, value);
        }

        /// <summary>
        /// Gate for double taps: each submit handler increments it and returns once it exceeds 1.
        /// Only the failure branches reset it to 0, so a successful submit locks further submits.
        /// </summary>
        private int ClickCounter = 0;
        /// <summary>
        /// TimeToWait sets the auto-close countdown, which is used only when
        /// ObjCreditBox.IsManually is false.
        /// </summary>
        public CreditForm(int TimeToWait)
        {
            timeToWait = TimeToWait;
            InitializeComponent();
            BindingContext = this;
            BalanceBGWidth = 90;
            BalanceBGHeight = 630;
            // On Android screens 720 units wide or less, four labels drop to font size 11 to fit.
            if (Device.RuntimePlatform == "Android")
            {
                if (App.DisplayScreenWidth <= 720)
                {
                    lblBalance.FontSize = 11; lblAvailabelCredit.FontSize = 11;
                    lblStakesHeader.FontSize = 11; lblStakes.FontSize = 11;
                }
            }
            // Attaches a platform effect, resolved by its string name, that renders the native
            // range slider.
            this.BlindsRangeSlider.Effects.Add(Effect.Resolve("EffectsSlider.NativeRangeSliderRenderer"));
            // Keeps lblCurrentSlidervalue in sync whenever the user drags the upper thumb.
            BlindsRangeSlider.UpperValueChanged += BlindsRangeSliderOnUpperValueChanged;
        }

        protected override void OnAppearing()
        {

            try
            {
                base.OnAppearing();
                // Runs on every appearance, so showing the page again rebuilds the slider and
                // restarts the countdown.
                LoadCreditSetting();

            }
            catch (Exception ex) { ModCommon.TraceLog("Error TableCreditForm " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Builds the slider in stages, where later steps overwrite earlier ones. Example:
        /// Min_Limit 100, Max_Limit 1000, TableCredit 200, Credit 500 gives SliderMaxLimit 800. The
        /// low-credit case fails, so all values become 100. Then 800 &gt; 500 sets Max and Upper to
        /// 500, giving a range of 100 to 500.
        /// </summary>
        void LoadCreditSetting()
        {
            try
            {
                BlindsRangeSlider.Margin = new Thickness(20, 0, 25, 0);
                // Thumb moves in steps of the big blind.
                BlindsRangeSlider.StepValue = (float)ObjCreditBox.BigBlind;
                lblAvailabelCredit.Text = "₹ " + ObjCurrencyConverter.Convert(ObjCreditBox.Credit, typeof(string), null, App.CustCultureInfo);
                // Headroom left before the table's maximum buy-in is reached.
                double SliderMaxLimit = ObjCreditBox.Max_Limit - ObjCreditBox.TableCredit;
                bool IsMinSlider = false;
                // Low-credit case: the player has some credit below the minimum buy-in, but credit
                // plus table credit reaches the minimum. Example: Credit 50, TableCredit 80,
                // Min_Limit 100 gives 130 >= 100, so the slider is pinned to 50.
                if (ObjCreditBox.Credit < ObjCreditBox.Min_Limit && ObjCreditBox.Credit > 0 && (ObjCreditBox.TableCredit + ObjCreditBox.Credit) >= ObjCreditBox.Min_Limit)
                {
                    IsMinSlider = true;
                    BlindsRangeSlider.MinimumValue = (float)ObjCreditBox.Credit;
                    BlindsRangeSlider.MaximumValue = (float)ObjCreditBox.Credit;
                    BlindsRangeSlider.LowerValue = (float)ObjCreditBox.Credit;
                    BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Credit;
                }

                if (!IsMinSlider)
                {
                    BlindsRangeSlider.MinimumValue = (float)ObjCreditBox.Min_Limit;
                    BlindsRangeSlider.MaximumValue = (float)ObjCreditBox.Min_Limit;
                    BlindsRangeSlider.LowerValue = (float)ObjCreditBox.Min_Limit;
                    BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Min_Limit;
                }

                lblMin.Text = ModCommon.ToValidKMB(ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Min_Limit.ToString())));
                lblMax.Text = ModCommon.ToValidKMB(ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Max_Limit.ToString())));
                lblStakes.Text = "₹ " + ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Min_Limit.ToString())) + "/" + ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Max_Limit.ToString()));
                // When headroom exceeds available credit, credit caps the slider and the thumb
                // starts at full credit. Example: Credit 2000 with headroom 800 takes the else
                // branch, giving Max 800 and Upper at Min_Limit 100.
                if (SliderMaxLimit > ObjCreditBox.Credit)
                {
                    BlindsRangeSlider.MaximumValue = (float)ObjCreditBox.Credit;
                    BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Credit;
                }
                else
                {
                    BlindsRangeSlider.MaximumValue = (float)SliderMaxLimit;
                    BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Min_Limit;
                }

                // A player already at the table maximum gets an all-zero slider; this makes the
                // Min and Max shortcuts show the "Cannot Buy-In" toast.
                if (ObjCreditBox.TableCredit == ObjCreditBox.Max_Limit)
                {
                    BlindsRangeSlider.MinimumValue = 0;
                    BlindsRangeSlider.MaximumValue = 0;
                    BlindsRangeSlider.UpperValue = 0;
                    BlindsRangeSlider.LowerValue = 0;
                }
                lblCurrentSlidervalue.Text = "₹ " + ObjCurrencyConverter.Convert(BlindsRangeSlider.UpperValue, typeof(string), null, App.CustCultureInfo);

                // The countdown runs only for prompts that were not opened manually.
                if (!ObjCreditBox.IsManually)
                {
                    if (_timer == null)
                        _timer = new Timer();

                    lblTimeSpan.Text = $"{timeToWait}s";
                    // Builds "00.00:00:N" from timeToWait, so 30 parses to 30 seconds.
                    timeLeft = TimeSpan.Parse($"00.00:00:{timeToWait}");
                    _timer.Interval = 1000.0;
                    // Subscribes on each load, so every load adds another handler to the timer.
                    _timer.Elapsed += UpdateTime;
                    _timer.Start();
                }
                else
                {
                    lblTimeSpan.Text = "";
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error LoadCreditSetting " + ex.Message.ToString()); }
        }
        /// <summary>
        /// Shows the upper thumb's value formatted with the app's culture, without the rupee prefix
        /// that LoadCreditSetting adds.
        /// </summary>
        void BlindsRangeSliderOnUpperValueChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                lblCurrentSlidervalue.Text = (string)ObjCurrencyConverter.Convert(BlindsRangeSlider.UpperValue, typeof(string), null, App.CustCultureInfo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTable-BlindsRangeSliderOnUpperValueChanged " + ex.Message.ToString());
            }
        }

        private void UpdateTime(object sender, EventArgs e)
        {
            try
            {
                // The decrement happens on the timer thread; only the label and close logic go to
                // the main thread.
                timeLeft = timeLeft.Subtract(TimeSpan.FromSeconds(1));
                //this line update the countdown label
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // "%s" prints only the seconds component, for example "29s".
                        lblTimeSpan.Text = timeLeft.ToString("%s") + "s";
                        // Reaching zero seconds stops and discards the timer and pops the top
                        // popup without sending any command.
                        if (timeLeft.Seconds == 0)
                        {
                            IsPageOpen = false;
                            _timer.Stop();
                            _timer = null;
                            if (PopupNavigation.Instance.PopupStack.Count > 0)
                                PopupNavigation.Instance.PopAsync(true);
                        }
                    }
                    catch (Exception ex) { ModCommon.TraceLog("Error TableCreditForm-UpdateTime1 " + ex.Message.ToString()); }
                });

            }
            catch (Exception ex) { ModCommon.TraceLog("Error TableCreditForm-UpdateTime " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Sends a "CREDIT" request for the slider amount, rounded to two decimals. The amount must
        /// be within available credit, credit must be positive, and table credit must be at least
        /// Min_Limit and below Max_Limit. Example: Min 100, Max 1000, TableCredit 200, slider 350,
        /// Credit 500 sends "350".
        /// </summary>
        void OnBtnConfirmPopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ClickCounter++;
                if (ClickCounter > 1)
                    return;

                IsPageOpen = false;
                if (_timer != null)
                    _timer.Stop();
                _timer = null;
                // Rounds to two decimals so float slider noise does not push the value over the
                // credit comparison.
                double ComSliderValue = Math.Round(BlindsRangeSlider.UpperValue, 2);
                if (ComSliderValue <= ObjCreditBox.Credit && ObjCreditBox.Credit > 0)
                {
                    if (ObjCreditBox.TableCredit < ObjCreditBox.Max_Limit && ObjCreditBox.TableCredit >= ObjCreditBox.Min_Limit)
                    {
                        PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, ComSliderValue.ToString() });
                        PopupClose?.Invoke();
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                            PopupNavigation.Instance.PopAsync(true);


                    }
                    else
                    {
                        CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                        ClickCounter = 0;
                    }
                }
                else
                {
                    // When the amount check fails and the shared setting is "Y" for a seated
                    // player, the whole available credit is sent instead of the slider value.
                    if (ModCommon.allowBelowMinRealodCredit == "Y" && IsSeated)
                    {
                        PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, ObjCreditBox.Credit.ToString() });
                        PopupClose?.Invoke();
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                            PopupNavigation.Instance.PopAsync(true);
                    }
                    else
                    {
                        ClickCounter = 0;

                        CustomToast.ShortMessage("Not enough Chips.");
                        ModCommon.TraceLog("Table Credit = " + ObjCreditBox.TableCredit.ToString() + " SliderCount= " + ComSliderValue.ToString());

                    }
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error TableCreditForm-OnBtnConfirmPopup " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Sends "SEATONTABLE" with the slider value and seat number, with no limit checks.
        /// ClickCounter is never reset here, so later taps are ignored.
        /// </summary>
        void OnBtnSeatOnTable(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ClickCounter++;
                if (ClickCounter > 1)
                    return;

                IsPageOpen = false;
                if (_timer != null)
                    _timer.Stop();
                _timer = null;
                double ComSliderValue = Convert.ToDouble(BlindsRangeSlider.UpperValue);
                PopupCommand?.Invoke(new string[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, ComSliderValue.ToString(), ObjCreditBox.SeatNo.ToString() });
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(true);

            }
            catch (Exception ex) { ModCommon.TraceLog("Error TableCreditForm-OnBtnConfirmPopup " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Closes without notifying PopupCommand; PopupClose then comes only from OnDisappearing.
        /// </summary>
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                IsPageOpen = false;
                if (_timer != null)
                    _timer.Stop();
                _timer = null;

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(true);


            }
            catch (Exception ex) { ModCommon.TraceLog("Error TableCreditForm-OnBtnClosePopup " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Close variant for the seat-on-table layout; it tells the listener via "CLOSECREDITPOPUP"
        /// with the seat number so the seat request can be cancelled.
        /// </summary>
        void OnBtnCloseSeatOnTablePopup(object sender, EventArgs args)
        {
            try
            {
                IsPageOpen = false;
                if (_timer != null)
                    _timer.Stop();
                _timer = null;

                PopupCommand?.Invoke(new string[] { "CLOSECREDITPOPUP", App.objMainUserViewModel.UserEmail,ObjCreditBox.SeatNo.ToString() });

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(true);


            }
            catch (Exception ex) { ModCommon.TraceLog("Error TableCreditForm-OnBtnCloseSeatOnTablePopup " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Callable from any thread; the work is marshalled to the main thread because it touches
        /// the timer, events and the popup stack.
        /// </summary>
        public void AutoCloseForm()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsPageOpen = false;
                        if (_timer != null)
                            _timer.Stop();
                        _timer = null;

                        PopupClose?.Invoke();
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                            PopupNavigation.Instance.PopAsync(true);
                    }
                    catch (Exception ex) { ModCommon.TraceLog("Error TableCreditForm-AutoCloseForm " + ex.Message.ToString()); }
                });

            }
            catch (Exception) { }
        }

        /// <summary>
        /// True shows the seat-on-table pair of confirm and close images, false shows the credit
        /// pair; the two pairs are never visible together.
        /// </summary>
        public void IsShowSeatButton(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    ImgConfirm.IsVisible = false;
                    ImgSeatOnTable.IsVisible = true;

                    ImgClosePopup.IsVisible = false;
                    ImgClosePopupSeatOnTable.IsVisible = true;
                }
                else
                {
                    ImgSeatOnTable.IsVisible = false;
                    ImgConfirm.IsVisible = true;

                    ImgClosePopupSeatOnTable.IsVisible = false;
                    ImgClosePopup.IsVisible = true;
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error TableCreditForm-IsShowSeatButton " + ex.Message.ToString()); }
        }


        /// <summary>
        /// Runs for every close path, including PopAsync calls made by this class, so PopupClose
        /// can fire here in addition to a handler's own invoke.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer = null;
                }
                if (PopupClose != null)
                    PopupClose();
                // Detaches the content tree after closing, so this instance cannot be shown again.
                if (Content != null)
                    Content = null;
            }
            catch (Exception ex)
            {
                IsPageOpen = false;
                ModCommon.TraceLog("Error CreditForm OnDisappearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Shortcut that submits the slider minimum, as "CREDIT" when seated or as "SEATONTABLE"
        /// with the seat otherwise. A zero minimum, such as at the table maximum, shows the toast
        /// and re-arms the button.
        /// </summary>
        private void OnMinAmountClick(object sender, EventArgs args)
        {
            try
            {
                ClickCounter++;
                if (ClickCounter > 1)
                    return;

                if (BlindsRangeSlider.MinimumValue > 0)
                {
                    if (IsSeated)
                        PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MinimumValue.ToString() });
                    else
                        PopupCommand?.Invoke(new string[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MinimumValue.ToString(), ObjCreditBox.SeatNo.ToString() });

                   
                    PopupClose?.Invoke();
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                        PopupNavigation.Instance.PopAsync(true);
                }
                else
                {
                    CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                    ClickCounter = 0;
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error TableCreditForm-OnMinAmountClick " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Shortcut that submits the slider maximum. Unseated players are also checked against
        /// Min_Limit and Max_Limit, so a maximum capped by low credit, such as 50 with a Min_Limit
        /// of 100, is refused.
        /// </summary>
        private void OnMaxAmountClick(object sender, EventArgs args)
        {
            try
            {
                ClickCounter++;
                if (ClickCounter > 1)
                    return;
                if (BlindsRangeSlider.MaximumValue > 0)
                {
                    if (IsSeated)
                    {
                        PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MaximumValue.ToString() });
                        PopupClose?.Invoke();
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                            PopupNavigation.Instance.PopAsync(true);

                    }
                    else
                    {
                        if (BlindsRangeSlider.MaximumValue >= ObjCreditBox.Min_Limit && BlindsRangeSlider.MaximumValue <= ObjCreditBox.Max_Limit)
                        {
                            PopupCommand?.Invoke(new string[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MaximumValue.ToString(),ObjCreditBox.SeatNo.ToString() });
                            PopupClose?.Invoke();
                            if (PopupNavigation.Instance.PopupStack.Count > 0)
                                PopupNavigation.Instance.PopAsync(true);

                        }
                        else
                        {
                            CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                            ClickCounter = 0;
                        }
                    }
                }
                else
                {
                    CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                    ClickCounter = 0;
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error TableCreditForm-OnMaxAmountClick " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Hardware back acts like the seat-layout close button and sends "CLOSECREDITPOPUP" with
        /// the seat number.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                IsPageOpen = false;
                if (_timer != null)
                    _timer.Stop();
                _timer = null;

                PopupCommand?.Invoke(new string[] { "CLOSECREDITPOPUP", App.objMainUserViewModel.UserEmail, ObjCreditBox.SeatNo.ToString() });

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(true);

            }
            catch (Exception ex) { ModCommon.TraceLog("Error TableCreditForm-OnBtnCloseSeatOnTablePopup " + ex.Message.ToString()); }

            // The form has popped itself: true stops the popup stack from popping again.
            return true;
        }


        /// <summary>
        /// The finalizer goes through the public Dispose, so it takes the disposing branch.
        /// </summary>
        ~CreditForm()
        {
            Dispose();
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// A handle over IntPtr.Zero created with ownsHandle false, so disposing it frees no native
        /// resource.
        /// </summary>
        readonly SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        bool disposed;
        /// <summary>
        /// The disposed flag makes repeated calls no-ops; the handle is released only when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
                handle.Dispose();
            disposed = true;
        }
    }
}
