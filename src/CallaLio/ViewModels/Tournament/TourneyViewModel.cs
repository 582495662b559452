/*
 * Loads the tourney lobby's lists from the web API. The rummy list is fetched here and kept in
 * RummyTournamentList. It is reloaded every time RummyTourneyType is set, and on pull-to-refresh
 * while the user's rummy mode is active. In poker mode, pull-to-refresh instead raises
 * UpdateMTTtables for the page, and GetAllMTTTables returns the poker list to its caller without
 * storing it. Errors are logged: the rummy list keeps its old value, and the poker call returns
 * null.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CallaLio.ViewModels.Tournament
{
    /// <summary>
    /// The tourney lobby's view model: the rummy tournaments of the chosen type and the poker
    /// tournaments of the chosen game type.
    /// </summary>
    public class TourneyViewModel : ChangePropertyClass
    {
        /// <summary>Asks the page to reload the poker list.</summary>
        public event Action UpdateMTTtables;

        public TourneyViewModel()
        {
            // The async lambda's exceptions are caught inside it, because a Command offers no
            // place to await them. The finally block clears IsRefreshing whichever branch ran.
            RefreshCommand = new Command(async () =>
            {
                try
                {
                    IsRefreshing = true;
                    if (App.objMainUserViewModel.IsRummyActive)
                        await LoadRummyTournamentList();
                    else
                        UpdateMTTtables?.Invoke();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error TourneyViewModel-RefreshCommand " + ex.Message);
                }
                finally
                {
                    IsRefreshing = false;
                }
            });
        }

        /// <summary>
        /// Set by LoadRummyTournamentList and cleared in its finally block.
        /// </summary>
        bool _IsBusy;
        public bool IsBusy
        {
            get => _IsBusy;
            set => SetProperty(ref _IsBusy, value);
        }

        bool _IsRefreshing;
        public bool IsRefreshing
        {
            get => _IsRefreshing;
            set => SetProperty(ref _IsRefreshing, value);
        }

        bool _IsVisibleGestureAnimation;
        public bool IsVisibleGestureAnimation
        {
            get => _IsVisibleGestureAnimation;
            set => SetProperty(ref _IsVisibleGestureAnimation, value);
        }

        public ICommand RefreshCommand { get; }

        string _RummyTourneyType;
        /// <summary>A all, F free, C cash; every set reloads the rummy list.</summary>
        public string RummyTourneyType
        {
            get => _RummyTourneyType;
            set
            {
                // The setter has no equality check, so assigning the same type again still raises
                // the change and reloads the list.
                _RummyTourneyType = value;
                OnPropertyChanged();
                // The load is started without awaiting; LoadRummyTournamentList catches its own
                // exceptions.
                _ = LoadRummyTournamentList();
            }
        }

        List<RummyTournamentList> _RummyTournamentList;
        public List<RummyTournamentList> RummyTournamentList
        {
            get => _RummyTournamentList;
            set => SetProperty(ref _RummyTournamentList, value);
        }

        /// <summary>Loads the rummy tournaments of RummyTourneyType, each marked Joined for the player.</summary>
        public async Task LoadRummyTournamentList()
        {
            try
            {
                IsBusy = true;
                // The type is captured before the await so the reply can later be matched against
                // the tab chosen at send time.
                string type = RummyTourneyType;
                var request = new RummyTourneyModel { TourneyType = type, SkinID = App.objMainUserViewModel.SkinID, NickName = App.objMainUserViewModel.UserEmail };
                string result = await WebServiceCall.GetDataFromAPI("GetTourneyLobbyData", request);
                // Example: the user picks "F" and then "C" before the "F" reply arrives. When it
                // does arrive, "F" differs from "C", so the list stays as it is until the "C" load
                // assigns it.
                var list = JsonConvert.DeserializeObject<List<RummyTournamentList>>(result);
                // A reply for a tab that is no longer chosen is dropped.
                if (type == RummyTourneyType)
                    RummyTournamentList = list ?? new List<RummyTournamentList>();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyViewModel-LoadRummyTournamentList " + ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>The poker tournaments of TournamentFilters.GameType (AT lists all).</summary>
        public async Task<MTTTables> GetAllMTTTables()
        {
            try
            {
                // GameType is read from the static TournamentFilters at call time.
                var request = new TourneyLobbyFilter { UserId = App.objMainUserViewModel.UserId, GameType = TournamentFilters.GameType };
                string result = await WebServiceCall.GetDataFromAPI("GetAllMTTTables", request);
                return JsonConvert.DeserializeObject<MTTTables>(result);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyViewModel-GetAllMTTTables " + ex.Message);
                // Unlike TournamentViewModel, failure gives null, and deserialization can also
                // yield null, so callers must check for it.
                return null;
            }
        }
    }
}
