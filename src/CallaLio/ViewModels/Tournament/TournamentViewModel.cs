/*
 * Holds one poker tournament's data for a page and loads it from the game server's web API. Every
 * request carries a filter built from a tournament id and the logged-in user's id.
 * GetTourneyTables stores its reply in TourneyTables. GetTournamentRegStatus copies the buy-in,
 * chips and VIP points into bindable properties and also returns the whole reply. BindEntryData
 * returns the players without storing them, and the page is asked to call it again through
 * UpdateEntryList. Failures are logged; GetTournamentRegStatus and BindEntryData then hand back
 * empty objects, so neither ever returns null.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace CallaLio.ViewModels.Tournament
{
    /// <summary>
    /// The view model of one poker tournament: its tables, registration data, bounty values and
    /// players.
    /// </summary>
    public class TournamentViewModel : ChangePropertyClass
    {
        /// <summary>Asks the page to reload the players list.</summary>
        public event Action UpdateEntryList;

        /// <summary>
        /// The refresh command raises UpdateEntryList between two synchronous flag changes.
        /// IsRefreshing therefore drops as soon as the handlers return, even if they started
        /// asynchronous work that is still running.
        /// </summary>
        public TournamentViewModel(int tourId)
        {
            TourID = tourId;
            EntryRefreshCommand = new Command(() =>
            {
                IsRefreshing = true;
                UpdateEntryList?.Invoke();
                IsRefreshing = false;
            });
        }

        /// <summary>
        /// GetTourneyTables and BindEntryData build their filter from this id, while
        /// GetTournamentRegStatus takes its id as an argument.
        /// </summary>
        int _TourID;
        public int TourID
        {
            get => _TourID;
            set => SetProperty(ref _TourID, value);
        }

        /// <summary>
        /// True only while GetTourneyTables runs; its finally block clears it on both success and
        /// failure.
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

        public ICommand EntryRefreshCommand { get; }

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

        #region Bounty
        /// <summary>
        /// The bounty values are held as text for binding; none of the loads in this class sets
        /// them.
        /// </summary>
        string _BountyType, _BountyFees, _BountyPool, _BountyDesc, _BountyPlayer;
        public string BountyType { get => _BountyType; set => SetProperty(ref _BountyType, value); }
        public string BountyFees { get => _BountyFees; set => SetProperty(ref _BountyFees, value); }
        public string BountyPool { get => _BountyPool; set => SetProperty(ref _BountyPool, value); }
        public string BountyDesc { get => _BountyDesc; set => SetProperty(ref _BountyDesc, value); }
        public string BountyPlayer { get => _BountyPlayer; set => SetProperty(ref _BountyPlayer, value); }
        #endregion

        #region Registration
        /// <summary>
        /// BuyIn is parsed from the reply's MinLimit, and TourneyChips and VipPoints are copied
        /// from the reply as text.
        /// </summary>
        double _BuyIn;
        public double BuyIn { get => _BuyIn; set => SetProperty(ref _BuyIn, value); }
        string _TourneyChips, _VipPoints, _TicketName, _RegisterTicketNote;
        public string TourneyChips { get => _TourneyChips; set => SetProperty(ref _TourneyChips, value); }
        public string VipPoints { get => _VipPoints; set => SetProperty(ref _VipPoints, value); }
        public string TicketName { get => _TicketName; set => SetProperty(ref _TicketName, value); }
        public string RegisterTicketNote { get => _RegisterTicketNote; set => SetProperty(ref _RegisterTicketNote, value); }
        #endregion

        /// <summary>
        /// The id is sent as a decimal string, so 4521 becomes "4521". The user id comes from the
        /// app-wide user view model.
        /// </summary>
        TourneyLobbyFilter Filter(long tourId)
        {
            return new TourneyLobbyFilter { TourId = Convert.ToString(tourId), UserId = App.objMainUserViewModel.UserId };
        }

        /// <summary>Loads the tournament's tables, each marked where the player sits.</summary>
        public async Task GetTourneyTables()
        {
            try
            {
                IsBusy = true;
                string result = await WebServiceCall.GetDataFromAPI("GetTourneyTables", Filter(TourID));
                // A reply that deserializes to null becomes an empty list, so bindings never see
                // null. If the call or the parsing throws, the catch logs it and the previous list
                // stays.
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

        /// <summary>Whether the player may register (REGALWD), the buy-in and the bounty values.</summary>
        public async Task<TourRegData> GetTournamentRegStatus(long tourId)
        {
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("GetRegAllowedStatus", Filter(tourId));
                var data = JsonConvert.DeserializeObject<TourRegData>(result) ?? new TourRegData();
                // Invariant culture with NumberStyles.Any accepts thousands separators, so
                // "1,500.75" gives 1500.75. A missing or unparseable value leaves buyIn at 0.
                double.TryParse(data.MinLimit, NumberStyles.Any, CultureInfo.InvariantCulture, out double buyIn);
                BuyIn = buyIn;
                TourneyChips = data.TourneyChips;
                VipPoints = data.VipPoints;
                return data;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel-GetTournamentRegStatus " + ex.Message);
                // A failure before the properties are set leaves BuyIn, TourneyChips and VipPoints
                // holding their earlier values.
                return new TourRegData();
            }
        }

        /// <summary>The tournament's players, ranked by chips.</summary>
        public async Task<TourneyPlayersData> BindEntryData()
        {
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("GetTourneyPlayers", Filter(TourID));
                // The players are returned rather than stored. A null deserialization becomes an
                // empty TourneyPlayersData.
                return JsonConvert.DeserializeObject<TourneyPlayersData>(result) ?? new TourneyPlayersData();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentViewModel-BindEntryData " + ex.Message);
                return new TourneyPlayersData();
            }
        }
    }
}
