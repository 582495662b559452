/*
 * Builds and drives the overlay layer of a rummy table page. GameTablePanel stacks hidden
 * notification, close-table, menu, tourney and no-internet views over MainGridLayout, and wires
 * popup commands into All_PopupCommand and menu clicks into OnMenuPopupClick and OnTopUp. A top-up
 * fills the shared ObjCreditData from the table limits and the player's chip balance, then hands
 * it to OpenCreditPopup, which pushes a RummyCreditForm onto the popup navigation stack.
 * SetTableTheme takes the background and card-back names from saved settings, or defaults, and
 * asks the player controls to redraw. The menu handlers use views that GameTablePanel creates, so
 * it must run first.
 */
using Rg.Plugins.Popup.Services;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.RummyGameTable;
using CallaLio.Views.CocossharpGameTable.POPUPPAGES;
using CallaLio.Views.GameTables;
using CallaLio.Views.GameTables.SubViews;
using CallaLio.Views.CommanPages;
using CallaLio.Views.Menu;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class RummyGameTableView : ContentPage
    {
        /// <summary>
        /// Handles the top-up click from the in-table menu. Only a seated player, meaning a seat
        /// number above zero, gets the credit popup; anyone else sees a toast.
        /// </summary>
        async void OnTopUp()
        {

            try
            {
                if (ObjGameTablesViewModel.MySeatNo > 0)
                {
                    // The two-second wait comes before any field is read, so the popup shows
                    // balances as they stand after the delay.
                    await Task.Delay(2000);
                    CreditPopupManually = true;
                    ObjCreditData.Min_Limit = Convert.ToDouble(objTable.Minlimit);
                    ObjCreditData.Max_Limit = Convert.ToDouble(objTable.Maxlimit);
                    // A MoneyType of "R" uses PlayerChip; any other value, including null, uses
                    // PlayerPlayChip.
                    ObjCreditData.Credit = ObjGameTablesViewModel.MoneyType == "R" ? App.objMainUserViewModel.PlayerChip : App.objMainUserViewModel.PlayerPlayChip;
                    ObjCreditData.IsManually = CreditPopupManually;
                    // TableCredit is the credit already held at this player's own seat, read from
                    // that seat's player component.
                    ObjCreditData.TableCredit = GetPlayerComponent(ObjGameTablesViewModel.MySeatNo).PlayerCredit;
                    ObjCreditData.SeatNo = ObjGameTablesViewModel.MySeatNo;
                    // BigBlind is set from the same Minlimit value as Min_Limit.
                    ObjCreditData.BigBlind = Convert.ToDouble(objTable.Minlimit);

                    // Passing false hides the form's seat button; 30 goes to the form's
                    // constructor as its wait time.
                    OpenCreditPopup(ObjCreditData, false, 30);
                }
                else
                {
                    CustomToast.ShortMessage("Sit at table first");
                }
            }
            catch(Exception ex)
            {
                // A failed limit conversion or a missing player component lands here, so the error
                // is logged and no popup opens.
                ModCommon.TraceLog("Error OnTopUp " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Does nothing unless ModCommon.IsGameTableOpen is true. Each call builds a new form and
        /// stores it in ObjTableCreditForm, replacing the previous reference.
        /// </summary>
        public async void OpenCreditPopup(AskCreditData CreditData,bool IsShow,int timeToWait)
        {
            try
            {
                if (ModCommon.IsGameTableOpen)
                {
                    ObjTableCreditForm = new RummyCreditForm(timeToWait, ObjGameTablesViewModel)
                    {
                        Padding = new Thickness(150, 40, 150, 40),
                        HasSystemPadding = false,
                        SystemPaddingSides = (Rg.Plugins.Popup.Enums.PaddingSide)15
                    };

                    ObjTableCreditForm.IsPageOpen = true;
                    // The form's string-array commands go to All_PopupCommand, and its return
                    // value is passed back to the form.
                    ObjTableCreditForm.PopupCommand += (string[] obj) =>
                    {
                        return All_PopupCommand(obj);
                    };
                    ObjTableCreditForm.IsShowSeatButton(IsShow);
                    ObjTableCreditForm.IsSeated = ObjGameTablesViewModel.MySeatNo > 0;
                    ObjTableCreditForm.ObjCreditBox = CreditData;
                    // This reads the shared ObjCreditData.Credit rather than the CreditData
                    // parameter; the two agree when the caller passes ObjCreditData, as OnTopUp
                    // does.
                    ObjTableCreditForm.TopUpPlayerCredit = ObjCreditData.Credit;
                    await PopupNavigation.Instance.PushAsync(ObjTableCreditForm);
                }
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error OpenCreditPopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Toggles one of two menus. A GameID of "12" uses the in-table GameTableMenuOption; every
        /// other game uses the lobby MenuOption.
        /// </summary>
        private void OnMenuPopupClick(bool IsClick)
        {
            try
            {               
                if (objTable.GameID == "12")
                {
                    if (objMenuOption.IsVisible)
                    {
                        objMenuOption.IsVisible = false;
                    }
                    else
                    {
                        objMenuOption.IsVisible = true;
                        // The icon is set only when the menu opens; closing it leaves the icon
                        // unchanged.
                        IconMenu.Source = "menuontable.png";
                    }
                }
                else
                {
                    if (objLobbyMenuOption.IsVisible)
                    {
                        objLobbyMenuOption.IsVisible = false;
                    }
                    else
                    {
                        objLobbyMenuOption.IsVisible = true;
                        IconMenu.Source = "menuontable.png";
                    }
                }
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error OMenuPopupClick " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Creates each overlay hidden, spanning rows 0 and 1 of column 0. Grid children added
        /// later draw above earlier ones, so NoInterNetConnectionView, added last, covers
        /// everything else when shown.
        /// </summary>
        public void GameTablePanel()
        {
            try
            {
                TableNotifier = new CSTNotificationBox
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TranslationX = 0,
                    TranslationY = Math.Round(App.DisplayScaleY * -20f, 1),
                };
                Grid.SetRow(TableNotifier, 0);
                Grid.SetRowSpan(TableNotifier, 2);
                Grid.SetColumn(TableNotifier, 0);
                MainGridLayout.Children.Add(TableNotifier);

                ObjCloseGameTableView = new CloseGameTableView
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(ObjCloseGameTableView, 0);
                Grid.SetRowSpan(ObjCloseGameTableView, 2);
                Grid.SetColumn(ObjCloseGameTableView, 0);
                ObjCloseGameTableView.PopupCommand += obj => All_PopupCommand(obj);
                MainGridLayout.Children.Add(ObjCloseGameTableView);

                objMenuOption = new GameTableMenuOption(objTable) { IsVisible = false };
                // Menu visibility changes go through OnMenuPopupClick, and top-up requests go to
                // OnTopUp.
                objMenuOption.OnMenuClicked += OnMenuPopupClick;
                objMenuOption.TopUpClicked += OnTopUp;
                Grid.SetRow(objMenuOption, 0);
                Grid.SetRowSpan(objMenuOption, 2);
                Grid.SetColumn(objMenuOption, 0);
                MainGridLayout.Children.Add(objMenuOption);

                objLobbyMenuOption = new MenuOption { IsVisible = false };
                // The lobby menu sets its own visibility from the bool it raises and does not go
                // through OnMenuPopupClick.
                objLobbyMenuOption.OnMenuClicked += v => objLobbyMenuOption.IsVisible = v;
                Grid.SetRow(objLobbyMenuOption, 0);
                Grid.SetRowSpan(objLobbyMenuOption, 2);
                Grid.SetColumn(objLobbyMenuOption, 0);
                MainGridLayout.Children.Add(objLobbyMenuOption);
                // The rebuy, deal and winner views are created only for tourney tables; otherwise
                // those fields are not assigned here.
                if (IsTourney)
                {
                    TourneyAddOnRebuy = new TourneyAddOnRebuyView
                    {
                        IsVisible = false,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    Grid.SetRow(TourneyAddOnRebuy, 0);
                    Grid.SetRowSpan(TourneyAddOnRebuy, 2);
                    Grid.SetColumn(TourneyAddOnRebuy, 0);
                    TourneyAddOnRebuy.PopupCommand += obj => All_PopupCommand(obj);
                    MainGridLayout.Children.Add(TourneyAddOnRebuy);

                    TourneyDealView = new TourneyDealDetailsView
                    {
                        IsVisible = false,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    Grid.SetRow(TourneyDealView, 0);
                    Grid.SetRowSpan(TourneyDealView, 2);
                    Grid.SetColumn(TourneyDealView, 0);
                    TourneyDealView.PopupCommand += obj => All_PopupCommand(obj);
                    MainGridLayout.Children.Add(TourneyDealView);

                    ObjTourneyWinnerPanel = new TourneyWinnerPanel
                    {
                        IsVisible = false,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        HeightRequest = 250,
                        WidthRequest = 233
                    };
                    Grid.SetRow(ObjTourneyWinnerPanel, 0);
                    Grid.SetRowSpan(ObjTourneyWinnerPanel, 2);
                    Grid.SetColumn(ObjTourneyWinnerPanel, 0);
                    MainGridLayout.Children.Add(ObjTourneyWinnerPanel);
                }
                NoInterNetConnectionView = new NoInternetView
                {
                    IsVisible = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(NoInterNetConnectionView, 0);
                Grid.SetRowSpan(NoInterNetConnectionView, 2);
                Grid.SetColumn(NoInterNetConnectionView, 0);
                MainGridLayout.Children.Add(NoInterNetConnectionView);
            }
            catch (Exception ex)
            {
                // An exception partway through leaves the views already added in the grid and
                // skips the rest.
                ModCommon.TraceLog("GameTable GameTablePanel : " + ex.Message);
            }
        }
        /// <summary>
        /// Falls back to "GameTable1" and "backcard3" when the saved names are empty strings.
        /// </summary>
        public void SetTableTheme()
        {
            try
            {
                if (SettingsImplementationChanges.TABLENAME != "")
                {
                    ObjGameTablesViewModel.TableBackground = SettingsImplementationChanges.TABLENAME;                   
                }
                else
                {
                    ObjGameTablesViewModel.TableBackground = "GameTable1";
                }
                if (SettingsImplementationChanges.BACKCARDNAME != "")
                {
                    ObjGameTablesViewModel.TableDealCard = SettingsImplementationChanges.BACKCARDNAME;
                }
                else
                {
                    ObjGameTablesViewModel.TableDealCard = "backcard3";
                }
                // Skipped when objBaseGameTable has not been created yet; otherwise it sends a
                // CHANGETHEME notice with player index 0.
                objBaseGameTable?.NotifyPlayerControl(0, "CHANGETHEME", new string[] { "CHANGETHEME" });
            }
            catch (Exception ex)
            {
                // The error path uses "RummyTablebg1.png" as the background, a different name from
                // the normal-path default.
                ObjGameTablesViewModel.TableBackground = "RummyTablebg1.png";
                if (SettingsImplementationChanges.IsLobbyTable)
                {
                    ObjGameTablesViewModel.TableBackground = "RummyTablebg1.png";
                }
                ObjGameTablesViewModel.TableDealCard = "backcard3";
                ModCommon.TraceLog("Error GameTableNew -  SetTableTheme " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        public void SetFaceCardTheme()
        {
        }
    }
}
