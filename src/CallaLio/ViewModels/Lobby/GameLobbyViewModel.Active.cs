/*
 * Keeps the lists behind the active-tables page. Items holds the player's seated tables and is
 * loaded as a whole by GetActiveTables. WatcherItems holds the tourney tables being watched, which
 * AddWatcherTourney, CloseWatcherFromTable and RemoveWatcherTourney change in place. After each
 * watcher change, and on pull to refresh, UpdateActiveTableLobby is raised so the page can redraw;
 * the two load methods do not raise it. Server calls go through WebServiceCall, and their errors
 * are logged rather than thrown.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CallaLio.ViewModels.Lobby
{
    /// <summary>
    /// The active tables (ActiveTablePage): the player's seats, and the tournament tables watched.
    /// </summary>
    public partial class GameLobbyViewModel
    {
        /// <summary>A tile of the active list: a table the player sits at, or a watched tourney table.</summary>
        public class ActiveTableTabModel : CreateRummyTable
        {
            public bool IsTable { get; set; }
            public bool IsTourney { get; set; }
            public bool IsWatcher { get; set; }
            public string tableid { get; set; }
            public string Tournamentid { get; set; }
            public string ImageUrl { get; set; }
            public string DisplayTableName { get; set; }
            public double Blinds { get; set; }
            public string TotalPlayers { get; set; }
            public string ShowGameType { get; set; }
            public string DisplayTournamentName { get; set; }
            public string LevelTime { get; set; }
            public string ShowStartDateTime { get; set; }

            // Tile sizes in design pixels, scaled by DSFValueConverter.
            public float GLTViewRHeight { get; set; } = 120;
            public float LTViewImgWidth { get; set; } = 500;
            public float LTViewImgHeight { get; set; } = 240;
            public float GTInfoImgWidth { get; set; } = 36;
            public float GTInfoImgHeight { get; set; } = 36;
            public float GTypeImgWidth { get; set; } = 90;
            public float GTypeImgHeight { get; set; } = 90;
        }

        /// <summary>Raised when the active list should be shown again.</summary>
        public event Action UpdateActiveTableLobby;

        /// <summary>
        /// Both lists start empty rather than null. GetActiveTables replaces Items with a new
        /// collection instead of filling this one.
        /// </summary>
        ObservableCollection<ActiveTableTabModel> _Items = new ObservableCollection<ActiveTableTabModel>();
        ObservableCollection<ActiveTableTabModel> _WatcherItems = new ObservableCollection<ActiveTableTabModel>();
        int _ActiveTablesCount;
        bool _IsRefreshing;

        public ObservableCollection<ActiveTableTabModel> Items { get => _Items; set => SetProperty(ref _Items, value); }
        public ObservableCollection<ActiveTableTabModel> WatcherItems { get => _WatcherItems; set => SetProperty(ref _WatcherItems, value); }
        public int ActiveTablesCount { get => _ActiveTablesCount; set => SetProperty(ref _ActiveTablesCount, value); }
        public bool IsRefreshing { get => _IsRefreshing; set => SetProperty(ref _IsRefreshing, value); }

        /// <summary>Pull to refresh: shows the list again.</summary>
        public ICommand ActiveTableRefreshCommand => new Command(() =>
        {
            // The flag is set and cleared around a synchronous event call, so the spinner stops as
            // soon as the handlers return, even if they start async work. Each read of
            // ActiveTableRefreshCommand builds a new Command.
            IsRefreshing = true;
            UpdateActiveTableLobby?.Invoke();
            IsRefreshing = false;
        });

        /// <summary>Loads the player's seats into Items.</summary>
        public async Task GetActiveTables()
        {
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("GetActiveTables", new { UserId = App.objMainUserViewModel.UserId });
                // A null reply becomes the JSON text "null", which deserializes to null, so either
                // way the result is an empty list rather than an exception.
                var tiles = JsonConvert.DeserializeObject<List<ActiveTableTabModel>>(result ?? "null") ?? new List<ActiveTableTabModel>();
                // A new collection replaces Items, and SetProperty reports the swap; code still
                // holding the old collection sees no later changes. On an exception, Items keeps
                // its earlier tiles.
                Items = new ObservableCollection<ActiveTableTabModel>(tiles);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-GetActiveTables " + ex.Message);
            }
        }

        /// <summary>How many seats the player holds, into ActiveTablesCount.</summary>
        public async Task GetActiveTablesCount()
        {
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("GetActiveTablesCount", new { UserId = App.objMainUserViewModel.UserId });
                // A null reply, or one that is not a number, throws here, and ActiveTablesCount
                // then keeps its earlier value.
                ActiveTablesCount = JsonConvert.DeserializeObject<int>(result);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-GetActiveTablesCount " + ex.Message);
            }
        }

        /// <summary>Adds a watcher tile for a tourney table, once.</summary>
        public void AddWatcherTourney(TournamentInfo info)
        {
            try
            {
                // Tiles are keyed by the Tournamentid and tableid pair, and a repeat returns early
                // without raising UpdateActiveTableLobby. Table 3 of tournament A and table 3 of
                // tournament B count as two separate tiles.
                if (WatcherItems.Any(w => w.Tournamentid == info.Tournamentid && w.tableid == info.tableid))
                    return;
                WatcherItems.Add(new ActiveTableTabModel
                {
                    IsTourney = true,
                    IsWatcher = true,
                    Tournamentid = info.Tournamentid,
                    tableid = info.tableid,
                    DisplayTournamentName = info.TournamentName,
                    LevelTime = info.LevelTime,
                    ShowStartDateTime = info.StartDateTime
                });
                UpdateActiveTableLobby?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-AddWatcherTourney " + ex.Message);
            }
        }

        /// <summary>Drops the watcher tiles of that table ("tableid" or "Tournamentid-tableid").</summary>
        public void CloseWatcherFromTable(string tableId)
        {
            try
            {
                // ToList copies the matches first, because removing from WatcherItems while
                // enumerating it would throw. A tile with Tournamentid "7" and tableid "3" matches
                // either "3" or "7-3"; the bare "3" also matches table 3 of any other tournament.
                foreach (var tile in WatcherItems.Where(w => w.tableid == tableId || w.Tournamentid + "-" + w.tableid == tableId).ToList())
                    WatcherItems.Remove(tile);
                // Raised even when nothing matched.
                UpdateActiveTableLobby?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-CloseWatcherFromTable " + ex.Message);
            }
        }

        /// <summary>Drops a closed tile from the list that holds it.</summary>
        public void RemoveWatcherTourney(ActiveTableTabModel model)
        {
            // Removing from both lists does no harm, since Remove on an absent item only returns
            // false. Unlike the other methods, there is no try here.
            WatcherItems.Remove(model);
            Items.Remove(model);
            UpdateActiveTableLobby?.Invoke();
        }
    }
}
