using CallaLio.UtilityClasses;
using CallaLio.Views.Lobby;
using System;
using Xamarin.Forms;

namespace CallaLio.Views.GameTables
{
    /// <summary>
    /// The game tab: shows the tables that the lobbies open through ModCommon.ImplemultiTable,
    /// and keeps them in ModCommon.ActiveGameList by table id.
    /// </summary>
    public class MultiGameTable : ContentPage
    {
        public MultiGameTable(ObjInvokeGameTable multiTable)
        {
            Title = "Game";
            NavigationPage.SetHasNavigationBar(this, false);
            ModCommon.ActiveGameList.Clear();
            ModCommon.IsGameTableOpen = false;
            multiTable.UpdateMultiTable += OnUpdateMultiTable;
            MessagingCenter.Subscribe<App, string>((App)Application.Current, "CloseTableFromActiveList", (sender, tableId) =>
            {
                ModCommon.ActiveGameList.Remove(tableId);
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ModCommon.IsGameTableOpen = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ModCommon.IsGameTableOpen = false;
        }

        void OnUpdateMultiTable(dynamic tableData)
        {
            try
            {
                object table = tableData;
                var idProperty = table.GetType().GetProperty("TableID") ?? table.GetType().GetProperty("tableid");
                string tableId = Convert.ToString(idProperty?.GetValue(table));
                ModCommon.ActiveGameList[tableId] = table;
                ModCommon.TraceLog("MultiGameTable-OnUpdateMultiTable " + table.GetType().Name + " " + tableId);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MultiGameTable-OnUpdateMultiTable " + ex.Message);
            }
        }
    }
}
