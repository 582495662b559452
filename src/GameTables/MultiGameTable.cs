using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.Lobby;
using System;
using Xamarin.Forms;

namespace CallaLio.Views.GameTables
{
    /// <summary>
    /// The game tab: shows the tables that the lobbies open through ModCommon.ImplemultiTable.
    /// </summary>
    public class MultiGameTable : ContentPage
    {
        public MultiGameTable(ObjInvokeGameTable multiTable)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            multiTable.UpdateMultiTable += OnUpdateMultiTable;
        }

        void OnUpdateMultiTable(dynamic tableData)
        {
            try
            {
                ModCommon.TraceLog("MultiGameTable-OnUpdateMultiTable " + tableData?.GetType().Name);
                if (tableData is Table)
                {
                    // A poker ring row: the game tab shows that table's page, bound to its view model.
                    GameTable pokerTable = new GameTable((Table)tableData);
                    pokerTable.Content.BindingContext = pokerTable.BindingContext;
                    Content = pokerTable.Content;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MultiGameTable-OnUpdateMultiTable " + ex.Message);
            }
        }
    }
}
