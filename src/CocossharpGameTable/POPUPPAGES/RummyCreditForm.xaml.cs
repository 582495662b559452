/*
 * Shows a popup where a rummy player picks a chip buy-in amount with a range slider and sends the
 * choice to the table through the PopupCommand event. The caller builds the page with a view
 * model, sets ObjCreditBox (and IsSeated if needed) before it appears, and may call
 * IsShowSeatButton to pick which buttons show. OnAppearing fills the slider limits from
 * ObjCreditBox, and each button handler raises PopupCommand with a string array whose first item
 * is "CREDIT", "SEATONTABLE" or "CLOSECREDITPOPUP", then pops the page from the popup stack.
 * PopupClose tells listeners the page is going away, and IsPageOpen is cleared on every close
 * path.
 */
using System;
using System.Threading.Tasks;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.GameTables;
using CallaLio.ViewModels.RummyGameTable;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RummyCreditForm : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        #region Data Memeber

        private GameTablesViewModel vm;
        private RummyGameTableViewModel RummyVM;
        /// <summary>
        /// Ceiling on the chips a player may hold at the table, copied from the view model at
        /// construction, so later changes there are not seen here.
        /// </summary>
        public double TopUpPlayerCredit;
        /// <summary>
        /// Credit limits, blind and seat number read by nearly every handler; must be set before
        /// the page appears, or the handlers throw and only log.
        /// </summary>
        public Models.AskCreditData ObjCreditBox;
        System.Timers.Timer _timer = new System.Timers.Timer();
        private TimeSpan timeLeft;
        /// <summary>
        /// Overwritten by the constructor argument.
        /// </summary>
        private int timeToWait = 30;
        public bool IsPageOpen = false;
        /// <summary>
        /// Picks the command the Min and Max buttons send: "CREDIT" when true, "SEATONTABLE"
        /// otherwise.
        /// </summary>
        public bool IsSeated = false;
        #endregion
        #region Events

        /// <summary>
        /// Raised on confirm, seat, auto close and again from OnDisappearing, so listeners may get
        /// it more than once for one close.
        /// </summary>
        public event PopupCloseDelegate PopupClose;

        /// <summary>
        /// Carries a string array: the command tag, the user email, then an amount and/or seat
        /// number depending on the tag.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;
        #endregion

        #region Constructor

        /// <summary>
        /// The view model argument must be a RummyGameTableViewModel; any other type throws on the
        /// cast.
        /// </summary>
        public RummyCreditForm(int TimeToWait, object objGameTableVm)
        {
            RummyVM = (RummyGameTableViewModel)objGameTableVm;
            BindingContext = RummyVM;
            timeToWait = TimeToWait;
            TopUpPlayerCredit = RummyVM.TopUpPlayerCredit;
            InitializeComponent();
            // Attaches the platform range slider effect before the value handler is hooked up.
            CreditRangeSlider.Effects.Add(Xamarin.Forms.Effect.Resolve("EffectsSlider.NativeRangeSliderRenderer"));
            CreditRangeSlider.UpperValueChanged += CreditRangeSliderOnUpperValueChanged;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Async void, so exceptions after the await are caught only by the local try block.
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Rummy tables give both header rows a 2-star height.
                if (App.objMainUserViewModel.IsRummyActive)
                {
                    PageHeight1.Height = new Xamarin.Forms.GridLength(2, Xamarin.Forms.GridUnitType.Star);
                    PageHeight2.Height = new Xamarin.Forms.GridLength(2, Xamarin.Forms.GridUnitType.Star);
                }
                // Waits 100 ms before reading ObjCreditBox and sizing the slider.
                await Task.Delay(100);
                lblMax.Text =Math.Round(ObjCreditBox.Credit, 2).ToString();
                LoadCreditSetting();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pins the slider to a start value, then widens its maximum based on how much more the
        /// player may bring, which is TopUpPlayerCredit minus TableCredit.
        /// </summary>
        private async void LoadCreditSetting()
        {
            try
            {
                // The slider moves in steps of one big blind.
                CreditRangeSlider.StepValue = (float)ObjCreditBox.BigBlind;

                var NextCreditAllowed = TopUpPlayerCredit - ObjCreditBox.TableCredit;
                bool IsZeroMin = false;
                // When the wallet is below the table minimum but, added to chips already on the
                // table, reaches it, the slider is pinned to the wallet amount instead of the
                // minimum.
                if (ObjCreditBox.Credit < ObjCreditBox.Min_Limit && ObjCreditBox.Credit > 0 && ObjCreditBox.TableCredit + ObjCreditBox.Credit >= ObjCreditBox.Min_Limit)
                {
                    IsZeroMin = true;
                    CreditRangeSlider.MinimumValue = (float)ObjCreditBox.Credit;
                    CreditRangeSlider.MaximumValue = (float)ObjCreditBox.Credit;
                    CreditRangeSlider.LowerValue = (float)ObjCreditBox.Credit;
                    CreditRangeSlider.UpperValue = (float)ObjCreditBox.Credit;
                }
                if (!IsZeroMin)
                {
                    CreditRangeSlider.MinimumValue = (float)ObjCreditBox.Min_Limit;
                    CreditRangeSlider.MaximumValue = (float)ObjCreditBox.Min_Limit;
                    CreditRangeSlider.LowerValue = (float)ObjCreditBox.Min_Limit;
                    CreditRangeSlider.UpperValue = (float)ObjCreditBox.Min_Limit;
                }
                // Example: TopUp 1000, TableCredit 200 gives 800 allowed; with Credit 5000, Min
                // 100, Max 500 this test fails, the next matches, and the range becomes 100 to 500
                // with the thumb at 100.
                if (NextCreditAllowed > ObjCreditBox.Credit)
                {
                    // A wallet below the minimum that cannot cover it with table chips gets a
                    // toast, and the slider stays at the minimum.
                    if (!IsZeroMin && ObjCreditBox.Credit < ObjCreditBox.Min_Limit)
                    {
                        CustomToast.ShortMessage("Not enough credit.");
                    }
                    else
                    {
                        CreditRangeSlider.MaximumValue = (float)ObjCreditBox.Credit;
                        CreditRangeSlider.UpperValue = (float)ObjCreditBox.Credit;
                    }
                }
                else if (NextCreditAllowed >= ObjCreditBox.Max_Limit)
                {
                    CreditRangeSlider.MaximumValue = (float)ObjCreditBox.Max_Limit;
                    CreditRangeSlider.UpperValue = (float)ObjCreditBox.Min_Limit;
                }
                else if (NextCreditAllowed > ObjCreditBox.Min_Limit && NextCreditAllowed < ObjCreditBox.Max_Limit)
                {
                    CreditRangeSlider.MaximumValue = (float)NextCreditAllowed;
                    CreditRangeSlider.UpperValue = (float)ObjCreditBox.Min_Limit;
                }
                else if (NextCreditAllowed < ObjCreditBox.Min_Limit)
                {
                    CustomToast.ShortMessage("Not enough credit.");
                }
                // A player already at the top-up ceiling gets an all-zero slider; the Min and Max
                // buttons then show the "Cannot Buy-In" toast.
                if (ObjCreditBox.TableCredit == TopUpPlayerCredit)
                {
                    CreditRangeSlider.MinimumValue = 0;
                    CreditRangeSlider.MaximumValue = 0;
                    CreditRangeSlider.UpperValue = 0;
                    CreditRangeSlider.LowerValue = 0;
                }
                // Formats the float as fixed-point text with up to 339 decimal places so no
                // exponent form appears.
                var UpperValue = CreditRangeSlider.UpperValue.ToString("0." + new string('#', 339));
                lblCurrentSlidervalue.Text = $"{UpperValue:0,0}";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadCreditSetting " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Truncates to a whole number and shows it with group separators, e.g. 1234.9 shows as
        /// "1,234".
        /// </summary>
        private void CreditRangeSliderOnUpperValueChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                var SliderValue = (int)CreditRangeSlider.UpperValue;
                lblCurrentSlidervalue.Text = string.Format("{0:N0}", SliderValue);
            }
            catch (Exception er)
            {
                CallaLio.UtilityClasses.ModCommon.TraceLog("Error NewTable-CreditRangeSliderOnUpperValueChanged: " + er.Message + " | StackTrace: " + er.StackTrace);
            }
        }

        /// <summary>
        /// Sends a "CREDIT" top-up for the slider amount, rounded to 2 decimals, only when it fits
        /// the wallet and the player is under the top-up ceiling.
        /// </summary>
        private void OnBtnConfirmPopup(VisualElement sender, TouchCompletedEventArgs args)
        {

            try
            {
                IsPageOpen = false;
                var SliderCount = System.Math.Round(CreditRangeSlider.UpperValue,2);
                // A zero or negative wallet always fails here, even when the slider reads 0.
                if (SliderCount <= ObjCreditBox.Credit && ObjCreditBox.Credit>0)
                {
                    if (ObjCreditBox.TableCredit < TopUpPlayerCredit)
                    {
                        // Raising the events and popping run on the UI thread; PopAsync is not
                        // awaited.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            PopupCommand?.Invoke(new[] { "CREDIT", App.objMainUserViewModel.UserEmail, SliderCount.ToString() });
                            IsPageOpen = false;
                            PopupClose?.Invoke();
                            // Popping only when the stack is non-empty keeps PopAsync from running
                            // on an empty stack.
                            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                            {
                                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                            }
                        });
                    }
                    else
                    {
                        CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                    }
                }
                else
                {
                    CustomToast.ShortMessage("Not enough credit.");
                    ModCommon.TraceLog("Table Credit = " + ObjCreditBox.TableCredit.ToString() + " SliderCount= " + SliderCount.ToString());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnConfirmPopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sends a "SEATONTABLE" request with the slider amount and seat number, without the wallet
        /// checks the confirm button makes.
        /// </summary>
        private void OnBtnSeatOnTable(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                IsPageOpen = false;
                var SliderCount = Convert.ToDouble(CreditRangeSlider.UpperValue);
                PopupCommand?.Invoke(new[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, SliderCount.ToString(), ObjCreditBox.SeatNo.ToString() });
                PopupClose?.Invoke();
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnConfirmPopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Closes without raising PopupCommand, unlike the seat-table close button; the timer is
        /// stopped and dropped, so later code must not assume it exists.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                }
                _timer = null;
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Tells the table the buy-in was dropped for this seat, then pops the page.
        /// </summary>
        private void OnBtnCloseSeatOnTablePopup(object sender, EventArgs args)
        {
            try
            {
                IsPageOpen = false;
                PopupCommand?.Invoke(new[] { "CLOSECREDITPOPUP", App.objMainUserViewModel.UserEmail, ObjCreditBox.SeatNo.ToString() });
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnCloseSeatOnTablePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Can be called from any thread; the close work is marshalled to the UI thread, and
        /// failures inside it are swallowed without logging.
        /// </summary>
        public void AutoCloseForm()
        {
            try
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsPageOpen = false;
                        PopupClose?.Invoke();
                        if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        }
                    }
                    catch (Exception) { }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoCloseForm" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Switches between the seat-on-table button pair and the confirm/close pair, so only one
        /// confirm and one close button show at a time.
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
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-IsShowSeatButton " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fires on every removal, including pops started by the button handlers.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CreditForm OnDisappearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sends the slider minimum straight away, as "CREDIT" when seated or "SEATONTABLE" with
        /// the seat number when not.
        /// </summary>
        private void OnMinAmountClick(object sender, EventArgs args)
        {
            try
            {
                if (CreditRangeSlider.MinimumValue > 0)
                {
                    if (IsSeated)
                        PopupCommand?.Invoke(new[] { "CREDIT", App.objMainUserViewModel.UserEmail, CreditRangeSlider.MinimumValue.ToString() });
                    else
                        PopupCommand?.Invoke(new[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, CreditRangeSlider.MinimumValue.ToString(), ObjCreditBox.SeatNo.ToString() });
                }
                else
                {
                    CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                }
                // The page is popped whether or not a command was sent.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnMinAmountClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Same as the Min button, but sends the slider maximum.
        /// </summary>
        private void OnMaxAmountClick(object sender, EventArgs args)
        {
            try
            {
                if (CreditRangeSlider.MaximumValue > 0)
                {
                    if (IsSeated)
                        PopupCommand?.Invoke(new[] { "CREDIT", App.objMainUserViewModel.UserEmail, CreditRangeSlider.MaximumValue.ToString() });
                    else
                        PopupCommand?.Invoke(new[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, CreditRangeSlider.MaximumValue.ToString(), ObjCreditBox.SeatNo.ToString() });
                }
                else
                {
                    CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                }
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnMaxAmountClick " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Treats the hardware back button like the seat-table close button: sends
        /// "CLOSECREDITPOPUP" and pops the page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                IsPageOpen = false;
                PopupCommand?.Invoke(new[] { "CLOSECREDITPOPUP", App.objMainUserViewModel.UserEmail, ObjCreditBox.SeatNo.ToString() });
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-OnBtnCloseSeatOnTablePopup " + ex.Message.ToString());
            }
            return false;
        }
        #region Destructor

        // Protected implementation of Dispose pattern. 
        private bool disposed;

        /// <summary>
        /// Wraps a zero pointer without owning it, so disposing it releases nothing outside this
        /// object.
        /// </summary>
        private readonly System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(
            IntPtr.Zero, false);
        /// <summary>
        ///     Destructor
        /// </summary>
        ~RummyCreditForm()
        {
            // Runs the public Dispose, so the finalizer also takes the disposing path.
            Dispose();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Dispose method.
        /// </summary>
        /// <param name="disposing">disposing parameter.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing once the flag is set.
            if (disposed) return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }

        #endregion
        #endregion
    }
}
