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
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MultiGameTable-OnUpdateMultiTable " + ex.Message);
            }
        }
    }
}
