/*
 * Builds a two-tab page with the lobby at index 0 and the multi-table game view at index 1, both
 * sharing one game-table object. A "ShowTableGameTable" message from the App switches between the
 * tabs based on its bool.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.GameTables;
using System;
using Xamarin.Forms;

namespace CallaLio.Views.Lobby
{
    public class MainTabPage : TabbedPage
    {
        public MainTabPage()
        {
            // The instance is kept in ModCommon and handed to the table tab below, so both use the
            // same object.
            ModCommon.ImplemultiTable = new ObjInvokeGameTable();           
            Children.Add(new MainLobby());
            Children.Add(new CallaLio.Views.GameTables.MultiGameTable(ModCommon.ImplemultiTable));
            CurrentPage = Children[0];
            MessagingCenter.Subscribe<App, bool>((App)Application.Current, "ShowTableGameTable", (App sender, bool TableInfo) =>
            {
                OpenTableFromActive(TableInfo);
            });
        }

        /// <summary>
        /// True shows the game-table tab; false goes back to the lobby, forcing portrait first if
        /// rummy is active.
        /// </summary>
        private void OpenTableFromActive(bool isGameTable)
        {
            try
            {
                if (isGameTable)
                {
                    CurrentPage = Children[1];
                }
                else
                {
                    if(App.objMainUserViewModel.IsRummyActive)
                        DependencyService.Get<IOrientationService>().Portrait();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CurrentPage = Children[0];
                    });
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failed switch leaves the current tab as it was.
                ModCommon.TraceLog("Error MainLobby-OpenTableFromActive " + ex.Message.ToString());

            }
        }
    }
}
