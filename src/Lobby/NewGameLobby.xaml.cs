/*
 * Code-behind for a lobby page where the player picks a rummy table to create. Tab taps call
 * SetTab, which writes the mode (SelGameType) or the variant (GameID, MaxPlayer, PoolType) into
 * the shared view model vm. Selector taps then change MaxPlayer or PoolType, and the slider and
 * the plus/minus buttons move an index into vm.PointsValuesList. UpdatePointValueAndEntryFee
 * copies the points and fee at that index into the view-model fields for the current GameID.
 * Because vm.GameID decides which slider and which fields every handler uses, a variant tab must
 * be set before the slider handlers give meaningful results.
 */
using System;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Lobby;
using Xamarin.Forms;
using static CallaLio.Models.LobbyFilters;
using TouchEffect.EventArgs;
using System.Linq;

namespace CallaLio.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        #region Design N Animation

        /// <summary>
        /// Handles the two mode headers and the three variant headers; any other string changes
        /// nothing. Mode headers only swap the Cash/Practice grids and set SelGameType, so the
        /// chosen variant stays the same when the player switches between Cash and Practice.
        /// Variant headers switch the cash and practice grids together and set GameID, which the
        /// slider and fee handlers branch on.
        /// </summary>
        private void SetTab(string Header)
        {
            try
            {
                if (Header == "Cash")
                {
                    // Each On/Off image pair is swapped by opacity, so exactly one image of a pair
                    // shows at a time.
                    ImgCashOn.Opacity = 1;
                    ImgCashOff.Opacity = 0;

                    ImgPracticeOn.Opacity = 0;
                    ImgPracticeOff.Opacity = 1;

                    gridCash.IsVisible = true;
                    gridPractice.IsVisible = false;

                    // SelGameType is "R" for the Cash tab and "P" for the Practice tab.
                    vm.SelGameType = "R";
                }
                else if (Header == "Practice")
                {
                    ImgPracticeOn.Opacity = 1;
                    ImgPracticeOff.Opacity = 0;

                    ImgCashOn.Opacity = 0;
                    ImgCashOff.Opacity = 1;

                    gridPractice.IsVisible = true;
                    gridCash.IsVisible = false;

                    vm.SelGameType = "P";
                }
                else if (Header == "Points")
                {
                    ImgPointsOn.Opacity = 1;
                    ImgPointsOff.Opacity = 0;


                    ImgDealsOn.Opacity = 0;
                    ImgDealsOff.Opacity = 1;


                    ImgPoolOn.Opacity = 0;
                    ImgPoolOff.Opacity = 1;


                    // The practice and cash variant grids are switched together, so the matching
                    // variant grid is already in place when the mode tab changes.
                    gridPracticePoint.IsVisible = true;
                    gridPracticeDeals.IsVisible = false;
                    gridPracticePool.IsVisible = false;

                    gridCashPoints.IsVisible = true;
                    gridCashDeals.IsVisible = false;
                    gridCashPool.IsVisible = false;

                    lblPointsTab.TextColor = Color.Black;
                    lblDealsTab.TextColor = Color.White;
                    lblPoolTab.TextColor = Color.White;

                    // Switching variant resets both the cash and practice player selectors to
                    // their left half. This keeps the highlighted selector consistent with the
                    // MaxPlayer value of 2 set below.
                    ImgSelector_L_CPoints.RegularSource = "selector_L";
                    ImgSelector_R_CPoints.RegularSource = "";

                    ImgSelector_L_CPoints.Label.TextColor = Color.White;
                    ImgSelector_R_CPoints.Label.TextColor = Color.FromHex("#010101");

                    ImgSelector_L_PPoints.RegularSource = "selector_L";
                    ImgSelector_R_PPoints.RegularSource = "";

                    ImgSelector_L_PPoints.Label.TextColor = Color.White;
                    ImgSelector_R_PPoints.Label.TextColor = Color.FromHex("#010101");

                    // Matches the left-hand selector state; OnSelectorTab raises it to 6 only when
                    // the right half is tapped.
                    vm.MaxPlayer = 2;

                    // GameID "12" routes the slider handlers to RummmyPointsRangeSlider and the
                    // PointValue/PointsEntryFee fields.
                    vm.GameID = "12";

                }
                else if (Header == "Deals")
                {
                    ImgPointsOn.Opacity = 0;
                    ImgPointsOff.Opacity = 1;


                    ImgDealsOn.Opacity = 1;
                    ImgDealsOff.Opacity = 0;


                    ImgPoolOn.Opacity = 0;
                    ImgPoolOff.Opacity = 1;


                    gridPracticeDeals.IsVisible = true;
                    gridPracticePoint.IsVisible = false;
                    gridPracticePool.IsVisible = false;

                    gridCashDeals.IsVisible = true;
                    gridCashPoints.IsVisible = false;
                    gridCashPool.IsVisible = false;

                    lblDealsTab.TextColor = Color.Black;
                    lblPointsTab.TextColor = Color.White;
                    lblPoolTab.TextColor = Color.White;


                    ImgSelector_L_CDeals.RegularSource = "selector_L";
                    ImgSelector_R_CDeals.RegularSource = "";

                    ImgSelector_L_CDeals.Label.TextColor = Color.White;
                    ImgSelector_R_CDeals.Label.TextColor = Color.FromHex("#010101");

                    ImgSelector_L_PDeals.RegularSource = "selector_L";
                    ImgSelector_R_PDeals.RegularSource = "";

                    ImgSelector_L_PDeals.Label.TextColor = Color.White;
                    ImgSelector_R_PDeals.Label.TextColor = Color.FromHex("#010101");

                    vm.MaxPlayer = 2;

                    // GameID "15" routes the slider handlers to the Deals slider and the
                    // DealsValue/DealsEntryFee fields.
                    vm.GameID = "15";
                }
                else if (Header == "Pool")
                {
                    ImgPointsOn.Opacity = 0;
                    ImgPointsOff.Opacity = 1;


                    ImgDealsOn.Opacity = 0;
                    ImgDealsOff.Opacity = 1;

                    ImgPoolOn.Opacity = 1;
                    ImgPoolOff.Opacity = 0;

                    gridPracticePool.IsVisible = true;
                    gridPracticeDeals.IsVisible = false;
                    gridPracticePoint.IsVisible = false;

                    gridCashPool.IsVisible = true;
                    gridCashPoints.IsVisible = false;
                    gridCashDeals.IsVisible = false;


                    lblPoolTab.TextColor = Color.Black;
                    lblDealsTab.TextColor = Color.White;
                    lblPointsTab.TextColor = Color.White;

                    // Pool has two selector rows per mode, and all four rows are reset to their
                    // left half. The second row (Pool1) drives PoolType instead of the player
                    // count.
                    ImgSelector_L_CPool.RegularSource = "selector_L";
                    ImgSelector_R_CPool.RegularSource = "";

                    ImgSelector_L_CPool.Label.TextColor = Color.White;
                    ImgSelector_R_CPool.Label.TextColor = Color.FromHex("#010101");

                    ImgSelector_L_CPool1.RegularSource = "selector_L";
                    ImgSelector_R_CPool1.RegularSource = "";

                    ImgSelector_L_CPool1.Label.TextColor = Color.White;
                    ImgSelector_R_CPool1.Label.TextColor = Color.FromHex("#010101");

                    ImgSelector_L_PPool.RegularSource = "selector_L";
                    ImgSelector_R_PPool.RegularSource = "";

                    ImgSelector_L_PPool.Label.TextColor = Color.White;
                    ImgSelector_R_PPool.Label.TextColor = Color.FromHex("#010101");

                    ImgSelector_L_PPool1.RegularSource = "selector_L";
                    ImgSelector_R_PPool1.RegularSource = "";

                    ImgSelector_L_PPool1.Label.TextColor = Color.White;
                    ImgSelector_R_PPool1.Label.TextColor = Color.FromHex("#010101");

                    vm.MaxPlayer = 2;

                    // 101 matches the left-hand Pool1 selector, which is highlighted just above;
                    // OnSelectorTab switches it to 201 for the right half.
                    vm.PoolType = 101;

                    // Any GameID other than "12" or "15" falls into the else branches of the
                    // slider handlers, which use the pool slider.
                    vm.GameID = "16";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-SetTab " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The touch parameter is a code that combines mode, variant and side. The first letter is
        /// P (practice) or C (cash), then the variant, then L or R for the left or right half of a
        /// two-part selector. Each case gives the tapped half the selector image and white text,
        /// and clears the other half and gives it dark text.
        /// </summary>
        public void OnSelectorTab(object sender, EventArgs args)
        {
            try
            {
                // The 'as' cast yields null when args is not TouchCompletedEventArgs; reading
                // Parameter then throws, and the catch below logs it. A parameter that matches no
                // case leaves everything unchanged.
                var value = Convert.ToString((args as TouchCompletedEventArgs).Parameter);

                switch (value)
                {
                    case "PPOINTSL":
                        ImgSelector_L_PPoints.RegularSource = "selector_L";
                        ImgSelector_R_PPoints.RegularSource = "";

                        ImgSelector_L_PPoints.Label.TextColor = Color.White;
                        ImgSelector_R_PPoints.Label.TextColor = Color.FromHex("#010101");

                        // The left half of a player selector means 2 players, the right half means
                        // 6.
                        vm.MaxPlayer = 2;
                        break;

                    case "PPOINTSR":
                        ImgSelector_R_PPoints.RegularSource = "selector_R";
                        ImgSelector_L_PPoints.RegularSource = "";

                        ImgSelector_R_PPoints.Label.TextColor = Color.White;
                        ImgSelector_L_PPoints.Label.TextColor = Color.FromHex("#010101");

                        vm.MaxPlayer = 6;
                        break;

                    case "PDEALSL":
                        ImgSelector_L_PDeals.RegularSource = "selector_L";
                        ImgSelector_R_PDeals.RegularSource = "";

                        ImgSelector_L_PDeals.Label.TextColor = Color.White;
                        ImgSelector_R_PDeals.Label.TextColor = Color.FromHex("#010101");

                        vm.MaxPlayer = 2;
                        break;

                    case "PDEALSR":
                        ImgSelector_R_PDeals.RegularSource = "selector_R";
                        ImgSelector_L_PDeals.RegularSource = "";

                        ImgSelector_R_PDeals.Label.TextColor = Color.White;
                        ImgSelector_L_PDeals.Label.TextColor = Color.FromHex("#010101");

                        vm.MaxPlayer = 6;
                        break;

                    case "PPOOLL":
                        ImgSelector_L_PPool.RegularSource = "selector_L";
                        ImgSelector_R_PPool.RegularSource = "";

                        ImgSelector_L_PPool.Label.TextColor = Color.White;
                        ImgSelector_R_PPool.Label.TextColor = Color.FromHex("#010101");

                        vm.MaxPlayer = 2;
                        break;

                    case "PPOOLR":
                        ImgSelector_R_PPool.RegularSource = "selector_R";
                        ImgSelector_L_PPool.RegularSource = "";

                        ImgSelector_R_PPool.Label.TextColor = Color.White;
                        ImgSelector_L_PPool.Label.TextColor = Color.FromHex("#010101");

                        vm.MaxPlayer = 6;
                        break;

                    // The Pool1 selectors set PoolType instead of MaxPlayer: 101 for the left
                    // half, 201 for the right half.
                    case "PPOOL1L":
                        ImgSelector_L_PPool1.RegularSource = "selector_L";
                        ImgSelector_R_PPool1.RegularSource = "";

                        ImgSelector_L_PPool1.Label.TextColor = Color.White;
                        ImgSelector_R_PPool1.Label.TextColor = Color.FromHex("#010101");

                        vm.PoolType = 101;
                        break;

                    case "PPOOL1R":
                        ImgSelector_R_PPool1.RegularSource = "selector_R";
                        ImgSelector_L_PPool1.RegularSource = "";

                        ImgSelector_R_PPool1.Label.TextColor = Color.White;
                        ImgSelector_L_PPool1.Label.TextColor = Color.FromHex("#010101");

                        vm.PoolType = 201;
                        break;

                        //#Cash

                    case "CPOINTSL":
                        ImgSelector_L_CPoints.RegularSource = "selector_L";
                        ImgSelector_R_CPoints.RegularSource = "";

                        ImgSelector_L_CPoints.Label.TextColor = Color.White;
                        ImgSelector_R_CPoints.Label.TextColor = Color.FromHex("#010101");

                        vm.MaxPlayer = 2;

                        break;

                    case "CPOINTSR":
                        ImgSelector_R_CPoints.RegularSource = "selector_R";
                        ImgSelector_L_CPoints.RegularSource = "";

                        ImgSelector_R_CPoints.Label.TextColor = Color.White;
                        ImgSelector_L_CPoints.Label.TextColor = Color.FromHex("#010101");

                        vm.MaxPlayer = 6;
                        break;

                    case "CDEALSL":
                        ImgSelector_L_CDeals.RegularSource = "selector_L";
                        ImgSelector_R_CDeals.RegularSource = "";

                        ImgSelector_L_CDeals.Label.TextColor = Color.White;
                        ImgSelector_R_CDeals.Label.TextColor = Color.FromHex("#010101");

                        vm.MaxPlayer = 2;
                        break;

                    case "CDEALSR":
                        ImgSelector_R_CDeals.RegularSource = "selector_R";
                        ImgSelector_L_CDeals.RegularSource = "";

                        ImgSelector_R_CDeals.Label.TextColor = Color.White;
                        ImgSelector_L_CDeals.Label.TextColor = Color.FromHex("#010101");

                        vm.MaxPlayer = 6;
                        break;

                    case "CPOOLL":
                        ImgSelector_L_CPool.RegularSource = "selector_L";
                        ImgSelector_R_CPool.RegularSource = "";

                        ImgSelector_L_CPool.Label.TextColor = Color.White;
                        ImgSelector_R_CPool.Label.TextColor = Color.FromHex("#010101");

                        vm.MaxPlayer = 2;
                        break;

                    case "CPOOLR":
                        ImgSelector_R_CPool.RegularSource = "selector_R";
                        ImgSelector_L_CPool.RegularSource = "";

                        ImgSelector_R_CPool.Label.TextColor = Color.White;
                        ImgSelector_L_CPool.Label.TextColor = Color.FromHex("#010101");

                        vm.MaxPlayer = 6;
                        break;

                    case "CPOOL1L":
                        ImgSelector_L_CPool1.RegularSource = "selector_L";
                        ImgSelector_R_CPool1.RegularSource = "";

                        ImgSelector_L_CPool1.Label.TextColor = Color.White;
                        ImgSelector_R_CPool1.Label.TextColor = Color.FromHex("#010101");

                        vm.PoolType = 101;
                        break;

                    case "CPOOL1R":
                        ImgSelector_R_CPool1.RegularSource = "selector_R";
                        ImgSelector_L_CPool1.RegularSource = "";

                        ImgSelector_R_CPool1.Label.TextColor = Color.White;
                        ImgSelector_L_CPool1.Label.TextColor = Color.FromHex("#010101");

                        vm.PoolType = 201;
                        break;

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnQuickActionClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Triggered when the active slider's upper thumb moves. The slider is chosen from
        /// vm.GameID, and the fee is refreshed only when the new value is at or below that
        /// variant's maximum from the view model.
        /// </summary>
        private void OnSliderUpperValueChanged(object sender, EventArgs e)
        {
            try
            {

                if (vm.GameID == "12")
                {
                    if (RummmyPointsRangeSlider.UpperValue <= vm.PointsSliderMaxValue)
                    {
                        // Writing the value back to itself leaves the slider where it is. The real
                        // effect of this branch is the fee refresh that follows.
                        RummmyPointsRangeSlider.UpperValue = RummmyPointsRangeSlider.UpperValue;
                        UpdatePointValueAndEntryFee();
                    }
                }
                else if (vm.GameID == "15")
                {
                    if (RummmyDealsRangeSlider.UpperValue <= vm.DealsSliderMaxValue)
                    {
                        RummmyDealsRangeSlider.UpperValue = RummmyDealsRangeSlider.UpperValue;
                        UpdatePointValueAndEntryFee();
                    }
                }
                else
                {
                    if (RummmyPoolRangeSlider.UpperValue <= vm.PoolSliderMaxValue)
                    {
                        RummmyPoolRangeSlider.UpperValue = RummmyPoolRangeSlider.UpperValue;
                        UpdatePointValueAndEntryFee();
                    }
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Error in OnSliderValueChanged: " + ex.Message);
            }
        }

        /// <summary>
        /// Steps the current variant's slider down by one StepValue and refreshes the fee. For
        /// example, with StepValue 1 and UpperValue 3, it moves to 2. Once UpperValue is at or
        /// below the view-model minimum, the tap does nothing.
        /// </summary>
        private void btn_minus_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (vm.GameID == "12")
                {
                    // The strict > test stops the value from moving when it already sits on the
                    // minimum.
                    if (RummmyPointsRangeSlider.UpperValue > vm.PointsSliderMinValue)
                    {
                        RummmyPointsRangeSlider.UpperValue -= RummmyPointsRangeSlider.StepValue;
                        UpdatePointValueAndEntryFee();
                    }
                }
                else if (vm.GameID == "15")
                {
                    if (RummmyDealsRangeSlider.UpperValue > vm.DealsSliderMinValue)
                    {
                        RummmyDealsRangeSlider.UpperValue -= RummmyDealsRangeSlider.StepValue;
                        UpdatePointValueAndEntryFee();
                    }
                }
                else
                {
                    if (RummmyPoolRangeSlider.UpperValue > vm.PoolSliderMinValue)
                    {
                        RummmyPoolRangeSlider.UpperValue -= RummmyPoolRangeSlider.StepValue;
                        UpdatePointValueAndEntryFee();
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error btn_minus_Tapped " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Mirror of btn_minus_Tapped. It adds one StepValue while UpperValue is below the
        /// variant's maximum, so a tap at the maximum is ignored.
        /// </summary>
        private void btn_plus_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (vm.GameID == "12")
                {
                    if (RummmyPointsRangeSlider.UpperValue < vm.PointsSliderMaxValue)
                    {
                        RummmyPointsRangeSlider.UpperValue += RummmyPointsRangeSlider.StepValue;
                        UpdatePointValueAndEntryFee();
                    }
                }
                else if (vm.GameID == "15")
                {
                    if (RummmyDealsRangeSlider.UpperValue < vm.DealsSliderMaxValue)
                    {
                        RummmyDealsRangeSlider.UpperValue += RummmyDealsRangeSlider.StepValue;
                        UpdatePointValueAndEntryFee();
                    }
                }
                else
                {
                    if (RummmyPoolRangeSlider.UpperValue < vm.PoolSliderMaxValue)
                    {
                        RummmyPoolRangeSlider.UpperValue += RummmyPoolRangeSlider.StepValue;
                        UpdatePointValueAndEntryFee();
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error btn_plus_Tapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Treats the slider's UpperValue as an index into vm.PointsValuesList and copies that
        /// entry's Points and Fees into the fields of the current variant. All three branches read
        /// the same list; only the slider and the target fields differ.
        /// </summary>
        private void UpdatePointValueAndEntryFee()
        {
            try
            {
                if (vm.GameID == "12")
                {
                    // Guards against a null or empty list and an out-of-range index. For example,
                    // with 5 entries, UpperValue 3 picks entry 3, while UpperValue 5 fails the
                    // check and the current values stay as they are.
                    if (vm.PointsValuesList != null && vm.PointsValuesList.Count > 0 && RummmyPointsRangeSlider.UpperValue >= 0 && RummmyPointsRangeSlider.UpperValue < vm.PointsValuesList.Count)
                    {
                        // The cast truncates toward zero, so an UpperValue of 2.7 reads entry 2.
                        var range = vm.PointsValuesList[(int)RummmyPointsRangeSlider.UpperValue];
                        vm.PointValue = range.Points;
                        vm.PointsEntryFee = range.Fees;
                    }
                }

                else if (vm.GameID == "15")
                {
                    if (vm.PointsValuesList != null && vm.PointsValuesList.Count > 0 && RummmyDealsRangeSlider.UpperValue >= 0 && RummmyDealsRangeSlider.UpperValue < vm.PointsValuesList.Count)
                    {
                        var range = vm.PointsValuesList[(int)RummmyDealsRangeSlider.UpperValue];
                        vm.DealsValue = range.Points;
                        vm.DealsEntryFee = range.Fees;
                    }
                }
                else
                {
                    if (vm.PointsValuesList != null && vm.PointsValuesList.Count > 0 && RummmyPoolRangeSlider.UpperValue >= 0 && RummmyPoolRangeSlider.UpperValue < vm.PointsValuesList.Count)
                    {
                        var range = vm.PointsValuesList[(int)RummmyPoolRangeSlider.UpperValue];
                        vm.PoolValue = range.Points;
                        vm.PoolEntryFee = range.Fees;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UpdatePointValueAndEntryFee " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Creates a table through the view model and, on success, hands it to the multi-table
        /// control and asks the app to show the game table. IsBusy is reset whether the result is
        /// null, non-null or an exception. Because the method is async void, callers cannot await
        /// it, and the catch block is the only place its errors are handled.
        /// </summary>
        private async void JoinRummyTable_Tapped(object sender, EventArgs e)
        {
            try
            {
                vm.IsBusy = true;

                // A null result skips the animation, the notification and the message; only the
                // busy flag is cleared.
                CreateRummyTable objRummyTable = await vm.GetCreateRummyTable();

                if (objRummyTable != null)
                {
                    // Each awaited ScaleTo runs in turn, so the two play buttons pulse one after
                    // the other (about 400 ms in total) before the table is passed on. Both
                    // buttons pulse regardless of which mode tab is visible.
                    await btnPPlayNow.ScaleTo(0.6, 100);
                    await btnPPlayNow.ScaleTo(1, 100);
                    await btnCPlayNow.ScaleTo(0.6, 100);
                    await btnCPlayNow.ScaleTo(1, 100);

                    // The created table is passed to the shared multi-table control held in
                    // ModCommon before the page-level message is sent.
                    ModCommon.ImplemultiTable.NotifyMultiGameTableControl(objRummyTable);

                    // MessagingCenter delivers this to subscribers of the "ShowTableGameTable"
                    // message whose sender type is App, with true as the payload.
                    MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", true);

                }
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                ModCommon.TraceLog("Error JoinRummyTable_Tapped" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds, but does not start, a three-part vertical motion for IconSwipeDownGesture. The
        /// caller must commit the returned Animation for it to run.
        /// </summary>
        internal Animation HandScrollGestureShake()
        {
            Animation MyHandJerkGestureShake = new Animation();
            try
            {
                // The concurrent segments share the 0–1 timeline. From 0.2 to 0.4 the icon moves
                // down 0→50, from 0.4 to 0.7 it moves 50→100, and from 0.7 to 0.8 it returns
                // 100→50. Before 0.2 and after 0.8 there is no movement.
                MyHandJerkGestureShake.WithConcurrent(f => IconSwipeDownGesture.TranslationY = f, 0, 50, Easing.Linear, 0.2, 0.4);
                MyHandJerkGestureShake.WithConcurrent(f => IconSwipeDownGesture.TranslationY = f, 50, 100, Easing.Linear, 0.4, 0.7);
                MyHandJerkGestureShake.WithConcurrent(f => IconSwipeDownGesture.TranslationY = f, 100, 50, Easing.Linear, 0.7, 0.8);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandScrollGestureShake " + ex.Message.ToString() + ex.StackTrace);
            }
            // The Animation is returned even if adding a segment threw, so the caller may receive
            // only some of the segments.
            return MyHandJerkGestureShake;
        }

        /// <summary>
        /// arg1 names which filter checkbox changed and arg2 is its new state. Only "HideFullTbl"
        /// and "HideEmptyTbl" update a flag, but the lobby data is reloaded for any key, so the
        /// list is rebuilt with the current flag values.
        /// </summary>
        private void CSTCheckBox_OnCheckedChanged(string arg1, bool arg2)
        {
            try
            {
                if (arg1 == "HideFullTbl")
                    b_HideFullTbl = arg2;
                else if (arg1 == "HideEmptyTbl")
                    b_HideEmptyTbl = arg2;

                // The reload runs after the flag is updated so that the rebuilt list uses the new
                // checkbox state.
                LoadLobbydata();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CSTGameTableSlideUpPanel CSTCheckBox_OnCheckedChanged" + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Stops the swipe-hint animation and hides it through the view model. Any exception is
        /// swallowed so this can be called at any time.
        /// </summary>
        public void StopGestureAnimation()
        {
            try
            {
                // AbortAnimation matches by handle name, so this stops only an animation committed
                // on IconSwipeDownGesture under exactly this string.
                this.IconSwipeDownGesture.AbortAnimation("ROTATESCROLLGESTUREANIMATION");
                // Clearing this flag after the abort lets bindings hide the hint icon once its
                // movement has stopped.
                vm.IsVisibleGestureAnimation = false;
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
