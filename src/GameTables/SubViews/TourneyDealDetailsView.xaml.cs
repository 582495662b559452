/*
 * Shows a tournament deal offer. It parses a pipe-separated list of players and payouts into list
 * rows, highlights the signed-in user's row, and counts down the time left to answer.
 * LoadTourneyDealInfo fills the list and starts a one-second Timer whose UpdateTime handler counts
 * timeLeft down and pushes the text into the bindable TimerCount on the main thread. The accept,
 * reject and close handlers raise PopupCommand with a command string and then call ClosePopup,
 * which hides the view and stops and discards the timer. When the countdown reaches zero,
 * ClosePopup runs without PopupCommand being raised.
 */
using CallaLio.NativeControls;
using CallaLio.UtilityClasses;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Timers;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyDealDetailsView : ContentView
    {
        /// <summary>
        /// Remaining time shown in the popup
        /// </summary>
        public static readonly BindableProperty TimerCountProperty = BindableProperty.Create(
                              propertyName: nameof(TimerCount),
                              returnType: typeof(string),
                              declaringType: typeof(TourneyDealDetailsView),
                              defaultValue: "0",
                              defaultBindingMode: BindingMode.OneWay);
        public string TimerCount
        {
            get { return (string)GetValue(TimerCountProperty); }
            set
            {
                SetValue(TimerCountProperty, value);
            }
        }

        public static readonly BindableProperty ReadyToDealProperty = BindableProperty.Create(
                              propertyName: nameof(ReadyToDeal),
                              returnType: typeof(string),
                              declaringType: typeof(TourneyDealDetailsView),
                              defaultValue: "0",
                              defaultBindingMode: BindingMode.OneWay);
        public string ReadyToDeal
        {
            get { return (string)GetValue(ReadyToDealProperty); }
            set
            {
                SetValue(ReadyToDealProperty, value);
            }
        }

        /// <summary>
        /// Reused across loads: each LoadTourneyDealInfo call clears it before adding the new rows.
        /// </summary>
        private ObservableCollection<DealDataClass> TourneyDealPlayerlist = new ObservableCollection<DealDataClass>();
        private TimeSpan timeLeft;

        /// <summary>
        /// ClosePopup sets this to null, and LoadTourneyDealInfo creates a new one when it finds
        /// null, so the view can be opened again after closing.
        /// </summary>
        private Timer DealPopupOpenTimer = new Timer();

        public event PopupCommandDelegate PopupCommand;



        public TourneyDealDetailsView()
        {
            // Bindings in the XAML resolve against the view's own properties, such as TimerCount,
            // because the context is set before the components are built.
            BindingContext = this;
            InitializeComponent();
        }

        /// <summary>
        /// PopupTime and ElapsedTime are in seconds, and their difference becomes the countdown.
        /// All the work is posted to the main thread because it touches the list and bindable
        /// properties.
        /// </summary>
        public void LoadTourneyDealInfo(string DealData,int PopupTime,int ElapsedTime)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    TourneyDealPlayerlist.Clear();

                    // An empty string leaves the list cleared and ItemsSource untouched.
                    if (DealData != "")
                    {
                        string[] strArr = DealData.Split('|');

                        if (strArr.Length > 0)
                        {
                            for (int i = 0; i < strArr.Length; i++)
                            {
                                // Each entry splits on ']' and '-', so "1]name-50" gives "1",
                                // "name" and "50" as serial, name and payout. An entry with fewer
                                // than three parts throws, and the catch below skips every entry
                                // after it.
                                string[] strArr1 = strArr[i].Split(new char[] { ']', '-' });
                                // The row whose name matches the user's email is drawn in yellow,
                                // and all others in white.
                                string PlayerColor = strArr1[1].Trim() == App.objMainUserViewModel.UserEmail ? "#FFFF00" : "#FFFFFF";

                                TourneyDealPlayerlist.Add(new DealDataClass()
                                {
                                    PlayerSrNo = strArr1[0].Trim(),
                                    PlayerName = strArr1[1].Trim(),
                                    PlayerPayout = strArr1[2].Trim(),
                                    PlayerColor = PlayerColor
                                });
                            }
                        }
                        TourneyDealPlayerList.ItemsSource = TourneyDealPlayerlist;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoadTourneyDealInfo[INNER 1]" + ex.Message + ex.StackTrace);
                }

                // A separate try lets the countdown start even when parsing the deal data failed.
                try
                {
                    // For example, PopupTime 30 and ElapsedTime 12 leave 18 seconds.
                    int secondsLeft = (PopupTime - ElapsedTime);
                    if (DealPopupOpenTimer == null)
                    {
                        DealPopupOpenTimer = new Timer();
                    }
                    // The first text reads "18 sec", and later ticks switch to the mm:ss form.
                    TimerCount = string.Format("{0}" + " sec", secondsLeft);
                    // The hh:mm:ss round trip gives timeLeft the same number of seconds, e.g. 18
                    // becomes 00:00:18.
                    TimeSpan time = TimeSpan.FromSeconds(Convert.ToInt32(secondsLeft));
                    string str = time.ToString(@"hh\:mm\:ss");
                    timeLeft = TimeSpan.ParseExact(str, @"hh\:mm\:ss", CultureInfo.InvariantCulture);
                    DealPopupOpenTimer.Interval = 1000;
                    // The handler is added each time a deal is loaded.
                    DealPopupOpenTimer.Elapsed += UpdateTime;
                    DealPopupOpenTimer.Start();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoadTourneyDealInfo[INNER 2]" + ex.Message + ex.StackTrace);
                }
            }
            );
        }

        /// <summary>
        /// Runs on a System.Timers thread pool thread, which is why the text update is posted to
        /// the main thread. From 00:00:18, one tick gives 00:00:17 and shows "00:17 sec".
        /// </summary>
        void UpdateTime(object sender, EventArgs e)
        {
            try
            {
                    timeLeft = timeLeft.Subtract(TimeSpan.FromSeconds(1));
                    string timerText = timeLeft.ToString(@"mm\:ss") + " sec";
                    Device.BeginInvokeOnMainThread(() => TimerCount = timerText);
                    // Only minutes and seconds are compared, so the popup closes when both reach
                    // zero after a tick.
                    if (timeLeft.Minutes == 0 && timeLeft.Seconds == 0)
                    {
                        ClosePopup();
                    }
            }
            catch(Exception Ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo-UpdateTime " + Ex.Message);
            }
        }

        private void OnBtnAccept(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The command is sent before closing, so listeners get it while the view is still
                // visible.
                PopupCommand?.Invoke(new string[] { "ICMACCEPT" });                
                ClosePopup();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnAccept " + Ex.Message + Ex.StackTrace);
            }
        }

        private void OnBtnReject(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new string[] { "ICMDECLINED" });
                ClosePopup();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnReject " + Ex.Message + Ex.StackTrace);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Closing with the close button sends the same decline command as the reject
                // button.
                PopupCommand?.Invoke(new string[] { "ICMDECLINED" });
                ClosePopup();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnClosePopup " + Ex.Message + Ex.StackTrace);
            }
        }

        /// <summary>
        /// May be called from the timer thread, so hiding and stopping are posted to the main
        /// thread.
        /// </summary>
        public void ClosePopup()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        this.IsVisible = false;
                        if (DealPopupOpenTimer != null)
                        {
                            // The timer is stopped before the field is cleared so that no further
                            // Elapsed ticks reach UpdateTime.
                            DealPopupOpenTimer.Stop();
                        }
                        DealPopupOpenTimer = null;
                    }
                    catch (Exception Ex)
                    {
                        ModCommon.TraceLog("Error LoadTourneyDealInfo-ClosePopup INNER " + Ex.Message);
                    }
                });                
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo-ClosePopup " + Ex.Message);
            }
        }
    }
}
