using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.Views.Lobby;
using CallaLio.Views.Rummy.RummyTable;
using System;
using Xamarin.Forms;

namespace CallaLio.Views.GameTables
{
    /// <summary>
    /// The game tab: shows the tables that the lobbies open through ModCommon.ImplemultiTable,
    /// and keeps them in ModCommon.ActiveGameList by table id. The table shown is its current
    /// page; its view is shown on this tab.
    /// </summary>
    public class MultiGameTable : ContentPage, IPageContainer<Page>
    {
        readonly ContentView TableHost = new ContentView();
        /// <summary>The open tables' views, by table id.</summary>
        readonly System.Collections.Generic.Dictionary<string, ContentPage> TableViews = new System.Collections.Generic.Dictionary<string, ContentPage>();

        public Page CurrentPage { get; private set; }

        public MultiGameTable(ObjInvokeGameTable multiTable)
        {
            Title = "Game";
            NavigationPage.SetHasNavigationBar(this, false);
            Content = TableHost;
            // A new game tab has no table open.
            ModCommon.ActiveGameList.Clear();
            ModCommon.IsGameTableOpen = false;
            multiTable.UpdateMultiTable += OnUpdateMultiTable;
            MessagingCenter.Subscribe<App, string>((App)Application.Current, "CloseTab", (sender, tableId) => OnCloseTab(tableId));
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
                ModCommon.TraceLog("MultiGameTable-OnUpdateMultiTable " + tableData?.GetType().Name);
                if (tableData is CreateRummyTable table)
                {
                    string tableId = Convert.ToString(table.TableID);
                    RummyGameTableView view;
                    if (TableViews.TryGetValue(tableId, out ContentPage open) && open is RummyGameTableView openView)
                    {
                        view = openView;
                    }
                    else
                    {
                        view = new RummyGameTableView(table);
                        TableViews[tableId] = view;
                    }
                    ModCommon.ActiveGameList[tableId] = table;
                    Show(view);
                }
                else if (tableData is Table)
                {
                    // A poker ring row: the game tab shows that table's page, bound to its view model.
                    string tableId = Convert.ToString(((Table)tableData).tableid);
                    if (!TableViews.TryGetValue(tableId, out ContentPage pokerTable))
                        TableViews[tableId] = pokerTable = new GameTable((Table)tableData);
                    ModCommon.ActiveGameList[tableId] = tableData;
                    Show(pokerTable);
                }
                else if (tableData is TourneyTableData)
                {
                    // A poker tournament's table, keyed "<Tournamentid>-<tableid>" as ActiveTablePage closes it.
                    var row = (TourneyTableData)tableData;
                    string tableId = row.Tournamentid + "-" + row.tableid;
                    if (!TableViews.TryGetValue(tableId, out ContentPage pokerTable))
                        TableViews[tableId] = pokerTable = new GameTable(new Table { tableid = row.tableid, TableName = row.TableName, GameID = row.GameType });
                    ModCommon.ActiveGameList[tableId] = tableData;
                    Show(pokerTable);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MultiGameTable-OnUpdateMultiTable " + ex.Message);
            }
        }

        /// <summary>Shows a table's view on this tab and brings the tab forward.</summary>
        void Show(ContentPage view)
        {
            CurrentPage = view;
            var tableContent = view.Content;
            TableHost.BindingContext = view.BindingContext;
            TableHost.Content = tableContent;
            MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", true);
        }

        /// <summary>"CloseTab": the table has been left; its view is released and the lobby shows.</summary>
        void OnCloseTab(string tableId)
        {
            try
            {
                // Only a table this tab shows is closed here.
                if (!TableViews.TryGetValue(tableId, out ContentPage open))
                    return;
                ModCommon.ActiveGameList.Remove(tableId);
                TableViews.Remove(tableId);
                if (open is RummyGameTableView view)
                    view.ReleaseGameTableMemory();
                if (CurrentPage == open)
                {
                    CurrentPage = null;
                    TableHost.Content = null;
                }
                MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MultiGameTable-OnCloseTab " + ex.Message);
            }
        }
    }
}
