using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CallaLio.ViewModels.Tournament
{
    /// <summary>
    /// The view model of one poker tournament: its tables, registration data and players.
    /// </summary>
    public class TournamentViewModel : ChangePropertyClass
    {
        public TournamentViewModel(int tourId)
        {
            TourID = tourId;
        }

        int _TourID;
        public int TourID
        {
            get => _TourID;
            set => SetProperty(ref _TourID, value);
        }

        bool _IsBusy;
        public bool IsBusy
        {
            get => _IsBusy;
            set => SetProperty(ref _IsBusy, value);
        }

        bool _IsEnableButton = true;
        public bool IsEnableButton
        {
            get => _IsEnableButton;
            set => SetProperty(ref _IsEnableButton, value);
        }

        List<TourneyTableData> _TourneyTables;
        public List<TourneyTableData> TourneyTables
        {
            get => _TourneyTables;
            set => SetProperty(ref _TourneyTables, value);
        }

        TourneyLobbyFilter Filter()
        {
            return new TourneyLobbyFilter { TourId = Convert.ToString(TourID), UserId = Convert.ToString(App.objMainUserViewModel.UserId) };
        }

        /// <summary>Loads the tournament's tables, each marked where the player sits.</summary>
        public async Task GetTourneyTables()
        {
            try
            {
                IsBusy = true;
                string result = await WebServiceCall.GetDataFromAPI("GetTourneyTables", Filter());
                TourneyTables = JsonConvert.DeserializeObject<List<TourneyTableData>>(result) ?? new List<TourneyTableData>();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel-GetTourneyTables " + ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
