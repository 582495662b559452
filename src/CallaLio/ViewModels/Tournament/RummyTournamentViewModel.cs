/*
 * Loads rummy tournament data from a web API and exposes it as bindable lists. The constructor
 * reads a tournament id and starts the details fetch without waiting for it. Each of the four
 * fetch methods sends the id and the current user's SkinID to a named API operation, parses the
 * JSON array reply, and assigns the result to a list property, which raises PropertyChanged. All
 * four share one IsTapped flag, so only one fetch runs at a time, and IsBusy follows that flag for
 * the UI. TournamentMenu is a separate plain holder of display values with no change notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.Tournament;
using CallaLio.WebCall;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace CallaLio.ViewModels.Tournament
{
    /// <summary>
    /// Implements INotifyPropertyChanged so that bound views refresh whenever a property setter
    /// that goes through SetProperty stores a different value.
    /// </summary>
    public   class RummyTournamentViewModel : INotifyPropertyChanged
    {
        #region  variable Declaration
        /// <summary>
        /// Backing fields for the list properties. They are assigned only through the setters so
        /// that every replacement raises a notification.
        /// </summary>
        List<RummyTourneyDetailsList> _rummyTournamentDetails;
        List<RummyTourneyStructureList> _rummyTournamentStructure;
        List<RummyTourneyPlayersList> _rummyTournamentPlayers;
        List<RummyTourneyPrizesList> _rummyTournamentPrizes;
        List<RummyTournamentList> _rummyTournamentList;
        #endregion
        #region Get && Set
        /// <summary>
        /// Filled by GetRummyDetailsList. It stays null until a fetch succeeds, and a failed fetch
        /// leaves the previous list in place.
        /// </summary>
        public List<RummyTourneyDetailsList> RummyTournamentDetails
        {
            get => _rummyTournamentDetails;
            set => SetProperty(ref _rummyTournamentDetails, value);
        }
        public List<RummyTourneyStructureList> RummyTournamentStructure
        {
            get => _rummyTournamentStructure;
            set => SetProperty(ref _rummyTournamentStructure, value);
        }
        public List<RummyTourneyPlayersList> RummyTournamentPlayers
        {
            get => _rummyTournamentPlayers;
            set => SetProperty(ref _rummyTournamentPlayers, value);
        }
        public List<RummyTourneyPrizesList> RummyTournamentPrizes
        {
            get => _rummyTournamentPrizes;
            set => SetProperty(ref _rummyTournamentPrizes, value);
        }
        public List<RummyTournamentList> RummyTournamentList
        {
            get => _rummyTournamentList;
            set => SetProperty(ref _rummyTournamentList, value);
        }
        /// <summary>
        /// Set to true when a fetch passes the IsTapped guard and set back to false on every exit
        /// path of that fetch, whether it succeeds or fails.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        bool isBusy = false;
        bool _IsEnableButton;
        public bool IsEnableButton
        {
            get { return _IsEnableButton; }
            set { SetProperty(ref _IsEnableButton, value); }
        }
        /// <summary>
        /// These are plain auto-properties, so assigning them raises no PropertyChanged, and a
        /// bound view will not see later changes.
        /// </summary>
        public string TourID { get; set; }
        public string Status { get; set; }
        public string PlayerStatus { get; set; }
        public string TournamentName { get; set; }
        public string entryFee { get; set; }

        #endregion
        /// <summary>
        /// objTournament is read through dynamic, so any object with a TournamentId member works.
        /// If that member is missing or is not a string, the runtime binder throws. The empty catch
        /// then leaves TourID unset, and no fetch starts. GetRummyDetailsList is not awaited, so
        /// the constructor returns as soon as that method reaches its first await.
        /// </summary>
        public RummyTournamentViewModel(object objTournament)
        {
            try
            {
                TourID = ((dynamic)objTournament).TournamentId;
                Task.Delay(100);
                GetRummyDetailsList(TourID);
            }
            catch (Exception)
            {
            }
        }
        #region Rummy Tournament Methods
        /// <summary>
        /// This guard is shared by all four fetch methods. While it is true, any other fetch call
        /// returns at once without doing anything. Every path through a fetch resets it to false.
        /// </summary>
        bool IsTapped;
        public async Task GetRummyDetailsList(string TourID)
        {
            try
            {
                // Example: if the view calls GetRummyStructureList while the details fetch started
                // by the constructor is still awaiting the API, the structure call exits
                // immediately. RummyTournamentStructure then keeps its old value, which is null if
                // it was never loaded.
                if (!IsTapped)
                {
                    IsTapped = true;
                    IsBusy = true;
                    try
                    {
                        // Request payload. The same model type, holding the tour id and SkinID, is
                        // used by all four fetch methods.
                        RummyTourneyDetailsModel objMod = new RummyTourneyDetailsModel()
                        {
                            TourId = TourID,
                            SkinID = App.objMainUserViewModel.SkinID
                        };
                        // The reply is parsed as a JSON array into the list. If the call or the
                        // parsing throws, the assignment never happens, and the catch below logs
                        // the message.
                        RummyTournamentDetails = JsonConvert.DeserializeObject<List<RummyTourneyDetailsList>>(await WebServiceCall.GetDataFromAPI("GetRummyTourneyStats", objMod)); ;
                    }
                    catch (Exception ex)
                    {
                        // The flags are reset here and again right after the catch. On the failure
                        // path both resets run, which is harmless because the second one finds the
                        // values unchanged and raises no event.
                        IsBusy = false;
                        IsTapped = false;
                        ModCommon.TraceLog("Error Tourney-GetRummyDetails " + ex.Message);
                    }
                    IsBusy = false;
                    IsTapped = false;
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers failures outside the inner try, for example an exception
                // thrown by a PropertyChanged handler when IsBusy is set to true.
                IsTapped = false;
                IsBusy = false;
                ModCommon.TraceLog("Error TourneyLobby-OpenTourneyDetails " + ex.Message);
            }
        }
        /// <summary>
        /// Uses the same guarded pattern with the GetRummyTourneyStructure operation and fills
        /// RummyTournamentStructure. The shown code never calls it, so the caller must pass the
        /// tour id, which is normally TourID.
        /// </summary>
        public async Task GetRummyStructureList(string TourID)
        {
            try
            {
                if (!IsTapped)
                {
                    IsTapped = true;
                    IsBusy = true;
                    try
                    {
                        RummyTourneyDetailsModel objMod = new RummyTourneyDetailsModel()
                        {
                            TourId = TourID,
                            SkinID = App.objMainUserViewModel.SkinID
                        };
                        RummyTournamentStructure = JsonConvert.DeserializeObject<List<RummyTourneyStructureList>>(await WebServiceCall.GetDataFromAPI("GetRummyTourneyStructure", objMod)); ;
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        IsTapped = false;
                        ModCommon.TraceLog("Error Tourney-GetRummyStructure " + ex.Message);
                    }
                    IsBusy = false;
                    IsTapped = false;
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                IsBusy = false;
                ModCommon.TraceLog("Error TourneyLobby-OpenTourneyDetails " + ex.Message);
            }
        }
        /// <summary>
        /// Uses the same guarded pattern with the GetRummyTourneyJoinPlayerList operation and fills
        /// RummyTournamentPlayers. It returns without fetching if another fetch is in progress.
        /// </summary>
        public async Task GetRummyPlayersList(string TourID)
        {
            try
            {
                if (!IsTapped)
                {
                    IsTapped = true;
                    IsBusy = true;
                    try
                    {
                        RummyTourneyDetailsModel objMod = new RummyTourneyDetailsModel()
                        {
                            TourId = TourID,
                            SkinID = App.objMainUserViewModel.SkinID
                        };
                        RummyTournamentPlayers = JsonConvert.DeserializeObject<List<RummyTourneyPlayersList>>(await WebServiceCall.GetDataFromAPI("GetRummyTourneyJoinPlayerList", objMod)); ;
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        IsTapped = false;
                        ModCommon.TraceLog("Error Tourney-GetRummyStructure " + ex.Message);
                    }
                    IsBusy = false;
                    IsTapped = false;
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                IsBusy = false;
                ModCommon.TraceLog("Error TourneyLobby-OpenTourneyDetails " + ex.Message);
            }
        }
        /// <summary>
        /// Uses the same guarded pattern with the GetTourneyPrizeList operation and fills
        /// RummyTournamentPrizes. As with the other fetches, the caller must retry if it arrives
        /// while IsTapped is set.
        /// </summary>
        public async Task GetRummyPrizesList(string TourID)
        {
            try
            {
                if (!IsTapped)
                {
                    IsTapped = true;
                    IsBusy = true;
                    try
                    {
                        RummyTourneyDetailsModel objMod = new RummyTourneyDetailsModel()
                        {
                            TourId = TourID,
                            SkinID = App.objMainUserViewModel.SkinID
                        };
                        RummyTournamentPrizes = JsonConvert.DeserializeObject<List<RummyTourneyPrizesList>>(await WebServiceCall.GetDataFromAPI("GetTourneyPrizeList", objMod)); ;
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        IsTapped = false;
                        ModCommon.TraceLog("Error Tourney-GetRummyStructure " + ex.Message);
                    }
                    IsBusy = false;
                    IsTapped = false;
                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                IsBusy = false;
                ModCommon.TraceLog("Error TourneyLobby-OpenTourneyDetails " + ex.Message);
            }
        }
        #endregion
        #region SetProperty Method
        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs from the current one
        /// under the default equality comparer. For List&lt;T&gt; that comparison is by reference,
        /// so assigning a new list always notifies, while changing the existing list in place never
        /// does. Setting IsBusy to true when it is already true returns false and raises nothing.
        /// onChanged runs before the event.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName]string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion
        #region INotifyPropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// invoke cannot cause a null call. CallerMemberName supplies the property name when it is
        /// called from a setter.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

    }
    /// <summary>
    /// A plain data holder made of string properties and one bool. It has no change notification,
    /// so a bound view reads each value when the binding is made and does not see later changes.
    /// </summary>
    public class TournamentMenu
    {
        #region Properties                
        public string TounamentIcon { get; set; }


        public string GoldEvent { get; set; }
        public string GoldEventCount { get; set; }
        public string GoldIcon { get; set; }
        public string ProfileIcon { get; set; }
        public string TotalCount { get; set; }
        public string ReigisterButton { get; set; }
        public string ReigisterButtonText { get; set; }
        public string ProfileImage1 { get; set; }
        public string TotalCount1 { get; set; }
        public string BackgrounImage { get; set; }
        public string BackgrounImageText { get; set; }
        public string Entryname { get; set; }
        public string EntryID { get; set; }
        public string ImageUrl { get; set; }
        public string LevelCont { get; set; }
        public string SmlBlindCont { get; set; }
        public string BigBlindCnt { get; set; }
        public string Name { get; set; }
        public string TournamentID { get; set; }
        public string TableIcon { get; set; }
        public string TableCount { get; set; }
        public string Tablechip { get; set; }
        public string Tablenxt { get; set; }
        public string TablePalyerCount { get; set; }
        public string TablePalyerCountDetails { get; set; }
        public string Ranknumber { get; set; }
        public string Scorenumber { get; set; }
        public string Scorenumber1 { get; set; }
        public string Scorenumber2 { get; set; }
        public string Scorenumber3 { get; set; }
        public string Scorenumber4 { get; set; }
        public string Scorenumber5 { get; set; }
        public string offerSticker { get; set; }
        public string offerStickerCount { get; set; }
        public string BoxColor { get; set; }
        public string Chip1 { get; set; }
        public string Chip2 { get; set; }
        public string AwardChip1 { get; set; }
        public string AwardChip2 { get; set; }
        /// <summary>
        /// This is the only non-string member. Changing it later will not update a bound view
        /// unless the whole item is replaced.
        /// </summary>
        public bool isSelected { get; set; }
        public string RankNumber { get; set; }
        public string Level { get; set; }
        public string Quads { get; set; }
        public string Straightflush { get; set; }
        public string Royalflush { get; set; }
        public string LevelImage { get; set; }
        public string StarClub { get; set; }
        public string Validity { get; set; }
        public string PersonStar { get; set; }
        public string PersonStarText { get; set; }
        public string PersonMember { get; set; }
        public string PersonMemberText { get; set; }
        public string Diamond { get; set; }
        public string DiamondCount { get; set; }
        public string PlayerName { get; set; }
        public string PlayerID { get; set; }
        public string CurrentLevel { get; set; }

        #endregion


    }
}
