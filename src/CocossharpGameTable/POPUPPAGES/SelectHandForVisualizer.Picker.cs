/*
 * Drives a hand-search popup: two date fields and a game-type field write their choices into the
 * view model vm, a search loads matching hands into HandDetailList, and tapping a hand opens it in
 * a PlayerHandHistory popup. One calendar serves both dates, and IsStartDate carries which date it
 * is editing from ShowCalendar to the date-clicked handler, so those two calls must pair up. The
 * calendar and the game-type list never show together: opening one hides the other, and a search
 * hides both. Each handler catches its exceptions and writes them to the trace log instead of
 * letting them reach the UI.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.GameTables;
using CallaLio.Views.ActionButton;
using CallaLio.Views.Menu;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using XamForms.Controls;
using CalendarView = XamForms.Controls.Calendar;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// The controls the code-built picker (SelectHandForVisualizer.xaml.cs) fills in, its view
    /// model, its handlers and its hand row. The replayer itself is not in the first commit: a
    /// picked hand opens in PlayerHandHistory.
    /// </summary>
    public partial class SelectHandForVisualizer
    {
        /// <summary>
        /// These controls are assigned when the layout is built, and the handlers below expect them
        /// to be set before any event fires.
        /// </summary>
        private Label lblFromDate, lblToDate, lblGameType;
        private SubmitImage btnSearch;
        private ListView HandDetailList;
        private GameTypeList ObjGameTypeList;
        private CalendarView CalendarCtrl;
        private ActivityIndicator ActPageLoder;
        /// <summary>
        /// vm holds the filter state, with dates kept as strings in VisualizerDateFormat, and it
        /// runs the search.
        /// </summary>
        private GameTablePopupViewModel vm = new GameTablePopupViewModel();
        /// <summary>True while the calendar picks the start date, false for the end date.</summary>
        private bool IsStartDate = true;

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The page is removed only while it is still on the popup stack, so a repeated
                // close tap after it has gone skips the removal.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SelectHandForVisualizer-OnBtnClosePopup " + ex.Message);
            }
        }

        private void OnShowCalendar(object sender, EventArgs args)
        {
            ShowCalendar(true, vm.V_StartDate);
        }

        private void OnShowCalendarForEndDate(object sender, EventArgs args)
        {
            ShowCalendar(false, vm.V_EndDate);
        }

        /// <summary>
        /// Records which date is being edited, preselects that date and swaps the game-type list
        /// for the calendar. IsStartDate changes before the parse. If the string does not match
        /// VisualizerDateFormat exactly, ParseExact throws, the error is logged and the calendar
        /// stays hidden, because the visibility lines after it never run.
        /// </summary>
        private void ShowCalendar(bool isStartDate, string date)
        {
            try
            {
                IsStartDate = isStartDate;
                CalendarCtrl.SelectedDate = DateTime.ParseExact(date, GameTablePopupViewModel.VisualizerDateFormat, CultureInfo.InvariantCulture);
                ObjGameTypeList.IsVisible = false;
                CalendarCtrl.IsVisible = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SelectHandForVisualizer-ShowCalendar " + ex.Message);
            }
        }

        private void StartDate_DateClicked(object sender, DateTimeEventArgs e)
        {
            try
            {
                // The invariant culture keeps the stored string in the same form that
                // ShowCalendar's ParseExact reads back, whatever the device culture.
                string date = e.DateTime.ToString(GameTablePopupViewModel.VisualizerDateFormat, CultureInfo.InvariantCulture);
                // IsStartDate was set by the ShowCalendar call that opened the calendar, so the
                // picked date goes to the field that was tapped.
                if (IsStartDate)
                    vm.V_StartDate = date;
                else
                    vm.V_EndDate = date;
                CalendarCtrl.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SelectHandForVisualizer-StartDate_DateClicked " + ex.Message);
            }
        }

        private void OnShowGameTypeList(object sender, EventArgs args)
        {
            CalendarCtrl.IsVisible = false;
            // This toggles the list, so a second tap on the game-type field closes it, and the
            // calendar is hidden first so that only one overlay shows.
            ObjGameTypeList.IsVisible = !ObjGameTypeList.IsVisible;
        }

        /// <summary>
        /// The game-type list calls back with the chosen code and name, and both are stored on vm
        /// before the list is hidden.
        /// </summary>
        private void ObjGameTypeList_OnSelectGameType(string code, string name)
        {
            vm.SelectedGameType = code;
            vm.SelectedGameName = name;
            ObjGameTypeList.IsVisible = false;
        }

        private void OnWonHandsTap(object sender, EventArgs args)
        {
            // The three hand-type handlers pass a fixed key (WON, LOST or ALL) to vm and do not
            // start a search themselves.
            vm.SetVisualizerHandType("WON");
        }

        private void OnLostHandsTap(object sender, EventArgs args)
        {
            vm.SetVisualizerHandType("LOST");
        }

        private void OnAllHandsTap(object sender, EventArgs args)
        {
            vm.SetVisualizerHandType("ALL");
        }

        /// <summary>Searches with the filters, which stay disabled while the loader shows.</summary>
        private async void OnSearch_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                CalendarCtrl.IsVisible = false;
                ObjGameTypeList.IsVisible = false;
                // The filters are disabled before the await so they cannot change while the search
                // runs. The finally block re-enables them and hides the loader even if the search
                // throws, and in that case the list keeps its previous items.
                vm.EnableVisualizerFilters = false;
                vm.IsShowLoader = true;
                HandDetailList.ItemsSource = await vm.GetVisualizerHands();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SelectHandForVisualizer-OnSearch_TouchCompleted " + ex.Message);
            }
            finally
            {
                vm.IsShowLoader = false;
                vm.EnableVisualizerFilters = true;
            }
        }

        /// <summary>Opens the tapped hand's history (the replayer is not in the first commit).</summary>
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Taps on anything that is not a VisualizerHand are ignored.
                if (!(e.Item is VisualizerHand hand))
                    return;
                // The history popup gets a one-item list for the tapped hand with its number,
                // winner and game id, along with the game id as a string and the blinds.
                var handHistory = new PlayerHandHistory
                {
                    HandGameId = hand.GameID.ToString(),
                    Blinds = hand.Blinds,
                    objHandHistoryList = new ObservableCollection<object>
                    {
                        new HandHistoryItem { HandNumber = hand.HandID, PlayerName = hand.WinnerName, HHCurentHandGameID = hand.GameID }
                    }
                };
                await PopupNavigation.Instance.PushAsync(handHistory);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SelectHandForVisualizer-Handle_ItemTapped " + ex.Message);
            }
        }

        /// <summary>
        /// A hand row, as the first commit's SelectHandForVisualizer.xaml:27-151 lays it out: hand,
        /// winner, pot and the winner's cards.
        /// </summary>
        private sealed class HandDetailCellTemplate
        {
            /// <summary>
            /// FindResource searches parentValues first, in array order, and searches root's
            /// resources last.
            /// </summary>
            internal SelectHandForVisualizer root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
                // The row has four star columns in the ratio 20:25:20:42 and one fixed row of 40
                // units.
                foreach (var width in new[] { 20, 25, 20, 42 })
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

                var handId = new Label { TextColor = Color.White, FontSize = App.DefaultFontSize12, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(4, 0, 2, 0), LineBreakMode = LineBreakMode.NoWrap };
                handId.SetBinding(Label.TextProperty, "HandID");
                grid.Children.Add(handId, 0, 0);

                var winner = new Label { TextColor = Color.White, FontSize = App.DefaultFontSize12, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 2, 0), LineBreakMode = LineBreakMode.NoWrap };
                winner.SetBinding(Label.TextProperty, "WinnerName");
                grid.Children.Add(winner, 1, 0);

                var pot = new Label { TextColor = Color.White, FontSize = App.DefaultFontSize12, HorizontalTextAlignment = TextAlignment.End, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 2, 0), LineBreakMode = LineBreakMode.NoWrap };
                // The pot value goes through the BigNumberToKMBConverter resource, and the string
                // format is then applied to the converted result.
                pot.SetBinding(Label.TextProperty, new Binding("PotValue", converter: (IValueConverter)FindResource("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                grid.Children.Add(pot, 2, 0);

                var cards = new StackLayout { Orientation = StackOrientation.Horizontal, FlowDirection = FlowDirection.MatchParent, Spacing = 1, HorizontalOptions = LayoutOptions.Center };
                // There are seven card slots, each bound to the same WinnerCards value with its
                // slot index from 0 to 6 as the converter parameter.
                for (int card = 0; card < 7; card++)
                {
                    var cardImage = new Image { HeightRequest = 28, WidthRequest = 13, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
                    cardImage.SetBinding(Image.SourceProperty, new Binding("WinnerCards", converter: (IValueConverter)FindResource("HHFaceCards"), converterParameter: card.ToString()));
                    // The first two cards always show; the others only when the winner has them.
                    if (card >= 2)
                        cardImage.SetBinding(IsVisibleProperty, new Binding("WinnerCards", converter: (IValueConverter)FindResource("HHFaceCardsVisibility"), converterParameter: card.ToString()));
                    cards.Children.Add(cardImage);
                }
                grid.Children.Add(cards, 3, 0);

                return new ViewCell { View = grid };
            }

            private object FindResource(string key)
            {
                // Checks each parent element's own Resources in order, then root's, and a null
                // parentValues counts as empty. A key found nowhere throws KeyNotFoundException
                // while the row is being built.
                foreach (var parent in parentValues ?? new object[0])
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                if (root?.Resources != null && root.Resources.TryGetValue(key, out var rootValue))
                    return rootValue;
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
