/*
 * Sets up the rummy table page by wiring view-model events, binding, applying the theme and hiding
 * player controls.
 */
using System;

using Xamarin.Forms;

using CallaLio.UtilityClasses;
using CallaLio.ViewModels.RummyGameTable;
using CallaLio.Views.GameTables;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class RummyGameTableView : ContentPage, IDisposable
    {
        /// <summary>
        /// Any exception is only traced, so every setup step after the failing one is skipped.
        /// </summary>
        private async void InitializeComponent()
        {
            try
            {
                objBaseGameTable = new BaseGameTable(Convert.ToInt32(objTable.TableID), Convert.ToString(objTable.TableName));
                objBaseGameTableAction = new BaseGameTable(Convert.ToInt32(objTable.TableID), Convert.ToString(objTable.TableName));
                objBaseGameTablePrePlayeAction = new BaseGameTable(Convert.ToInt32(objTable.TableID), Convert.ToString(objTable.TableName));
                objBaseGameTableAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.TableID), Convert.ToString(objTable.TableName));
                objBaseGamePlayerAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.TableID), Convert.ToString(objTable.TableName));

                ObjGameTablesViewModel = new RummyGameTableViewModel(objTable);
                ObjGameTablesViewModel.UpdateGameTable += ObjGameTablesViewModel_UpdateGameTable;
                ObjGameTablesViewModel.UpdateGameTableMove += ObjGameTablesViewModel_UpdateGameTableMove;
                ObjGameTablesViewModel.UpdateGameTableAllCommands += ObjBaseGameTableAllCommandAction_UpdatePlayerControl;
                ObjGameTablesViewModel.UpdateGameTablePlayerCommands += ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl;
                ObjGameTablesViewModel.NoInternetConnection += (x) => ShowNoInternetView(x);
                ObjGameTablesViewModel.IsTourneyWatcher += IsShowTournamentWatcher;

                ObjGameTablesViewModel.SetDefaultSponserSize += (x) => 
                { 
                    IsGameStarted = !x;
                    if (x)
                    {
                        ObjGameTablesViewModel.SetAnimationDuration(false);
                    }
                    
                };

                PlayersServerActions();

                BindingContext = ObjGameTablesViewModel;

                ObjGameTablesViewModel.UpdateButtonOperations += (buttonTexts) =>
                {

                };

                ObjGameTablesViewModel.WINNEROperations += ObjGameTablesViewModel_WINNEROperations;


                this.SetTableTheme();
                MessagingCenter.Subscribe<App>(this, "ChangeTableTheme", (sender) => SetTableTheme());


                this.objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });

                this.objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });

                if (this.IsTourney)
                {
                    this.objBaseGameTable?.NotifyPlayerControl(0, "TOURNAMENTSTRINGFORMAT", new string[] { "TOURNAMENTSTRINGFORMAT" });
                }


                ObjGameTablesViewModel.SetAnimationDuration(false);
              

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gametable InitializeComponent" + ex.Message);
            }

        }
    }
}
