/*
 * Drives the new-game lobby for rummy and poker. For rummy, a change to SelGameType or GameID
 * triggers LoadPointsValues, which fetches the stake list for that pair and sets the matching
 * slider's range and first stake. GetCreateRummyTable then asks for a seat, using the stake and
 * fee of the game chosen in GameID. For poker, the constructor mirrors the static
 * LobbyFilters.GameType into the tab flags and images. GetLobbyTables and GetTablesGamePlayCheck
 * query the server with those filters and the main user's id.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CallaLio.ViewModels.Lobby
{
    /// <summary>
    /// The game lobby (NewGameLobby): the rummy stake choice and the poker ring tables.
    /// </summary>
    public partial class GameLobbyViewModel
    {
        #region Rummy
        /// <summary>
        /// Field initializers do not go through the setters, so building the view model loads no
        /// stakes; the first change to either value does.
        /// </summary>
        string _SelGameType = "R", _GameID = "12";
        int _MaxPlayer = 2, _PoolType = 101;
        List<RummyPointsValue> _PointsValuesList;
        float _PointsSliderMinValue, _PointsSliderMaxValue, _DealsSliderMinValue, _DealsSliderMaxValue, _PoolSliderMinValue, _PoolSliderMaxValue;
        /// <summary>
        /// Each game keeps its own stake and fee, so switching GameID does not lose the values
        /// chosen for the other games.
        /// </summary>
        double _PointValue, _PointsEntryFee, _DealsValue, _DealsEntryFee, _PoolValue, _PoolEntryFee;

        /// <summary>"R" for cash play, "P" for practice; a change reloads the stakes.</summary>
        public string SelGameType
        {
            get => _SelGameType;
            // LoadPointsValues runs only when SetProperty reports a change, so setting the same
            // value again does not refetch.
            set { if (SetProperty(ref _SelGameType, value)) LoadPointsValues(); }
        }

        /// <summary>"12" Points, "15" Deals, "16" Pool; a change reloads the stakes.</summary>
        public string GameID
        {
            get => _GameID;
            set { if (SetProperty(ref _GameID, value)) LoadPointsValues(); }
        }

        public int MaxPlayer { get => _MaxPlayer; set => SetProperty(ref _MaxPlayer, value); }
        public int PoolType { get => _PoolType; set => SetProperty(ref _PoolType, value); }
        public List<RummyPointsValue> PointsValuesList { get => _PointsValuesList; set => SetProperty(ref _PointsValuesList, value); }
        public float PointsSliderMinValue { get => _PointsSliderMinValue; set => SetProperty(ref _PointsSliderMinValue, value); }
        public float PointsSliderMaxValue { get => _PointsSliderMaxValue; set => SetProperty(ref _PointsSliderMaxValue, value); }
        public float DealsSliderMinValue { get => _DealsSliderMinValue; set => SetProperty(ref _DealsSliderMinValue, value); }
        public float DealsSliderMaxValue { get => _DealsSliderMaxValue; set => SetProperty(ref _DealsSliderMaxValue, value); }
        public float PoolSliderMinValue { get => _PoolSliderMinValue; set => SetProperty(ref _PoolSliderMinValue, value); }
        public float PoolSliderMaxValue { get => _PoolSliderMaxValue; set => SetProperty(ref _PoolSliderMaxValue, value); }
        public double PointValue { get => _PointValue; set => SetProperty(ref _PointValue, value); }
        public double PointsEntryFee { get => _PointsEntryFee; set => SetProperty(ref _PointsEntryFee, value); }
        public double DealsValue { get => _DealsValue; set => SetProperty(ref _DealsValue, value); }
        public double DealsEntryFee { get => _DealsEntryFee; set => SetProperty(ref _DealsEntryFee, value); }
        public double PoolValue { get => _PoolValue; set => SetProperty(ref _PoolValue, value); }
        public double PoolEntryFee { get => _PoolEntryFee; set => SetProperty(ref _PoolEntryFee, value); }

        /// <summary>
        /// Loads the stakes of the chosen game and money type; the slider of that game then runs
        /// over their indexes, and the first stake is shown.
        /// </summary>
        public async void LoadPointsValues()
        {
            try
            {
                // The pair is captured before the await so the reply can be checked against the
                // choice that asked for it.
                string gameId = GameID, moneyType = SelGameType;
                string result = await WebServiceCall.GetDataFromAPI("GetRummyPointsValues", new { GameID = gameId, MoneyType = moneyType });
                var list = JsonConvert.DeserializeObject<List<RummyPointsValue>>(result ?? "null") ?? new List<RummyPointsValue>();
                // If the user changed the game or money type while the call ran, this reply is
                // stale and is dropped; the setter has already started a load for the new pair.
                // For example, GameID "12" sends a request, then changes to "15", and the "12"
                // reply arrives: "12" differs from "15", so nothing is set.
                if (gameId != GameID || moneyType != SelGameType)
                    return;
                PointsValuesList = list;
                // The slider runs over list indexes, so its maximum is Count - 1, held at 0 for an
                // empty list. Five stakes give a range of 0 to 4; no stakes give 0 to 0, with
                // value and fee both 0. Only the maximum is set here.
                float max = Math.Max(0, list.Count - 1);
                double value = list.Count > 0 ? list[0].Points : 0, fee = list.Count > 0 ? list[0].Fees : 0;
                // Any id other than "12" or "15" falls through to the Pool branch.
                if (gameId == "12")
                {
                    PointsSliderMaxValue = max; PointValue = value; PointsEntryFee = fee;
                }
                else if (gameId == "15")
                {
                    DealsSliderMaxValue = max; DealsValue = value; DealsEntryFee = fee;
                }
                else
                {
                    PoolSliderMaxValue = max; PoolValue = value; PoolEntryFee = fee;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-LoadPointsValues " + ex.Message);
            }
        }

        /// <summary>
        /// Asks the server for a seat at a table of the chosen game and stake. A refusal (such as
        /// "Not enough balance.") is shown as a toast and gives null.
        /// </summary>
        public async Task<CreateRummyTable> GetCreateRummyTable()
        {
            try
            {
                // This is the same three-way choice as in LoadPointsValues: "12" is Points, "15"
                // is Deals, and any other id is Pool.
                double pointValue = GameID == "12" ? PointValue : GameID == "15" ? DealsValue : PoolValue;
                double entryFee = GameID == "12" ? PointsEntryFee : GameID == "15" ? DealsEntryFee : PoolEntryFee;
                var request = new
                {
                    UserId = App.objMainUserViewModel.UserId,
                    GameID,
                    MoneyType = SelGameType,
                    MaxPlayer,
                    PoolType,
                    PointValue = pointValue,
                    EntryFee = entryFee
                };
                string result = await WebServiceCall.GetDataFromAPI("GetCreateRummyTable", request);
                // A null reply makes Parse throw, which ends in the catch and returns null.
                var reply = JToken.Parse(result);
                // The server answers either with a bare JSON string, taken as a refusal message,
                // or with an object describing the table.
                if (reply.Type == JTokenType.String)
                {
                    CustomToast.LongMessage((string)reply);
                    return null;
                }
                // A JSON null reply gives a null table here; the next line then throws, and the
                // catch returns null.
                var table = reply.ToObject<CreateRummyTable>();
                // PointValue is overwritten with the stake chosen locally, whatever the server
                // sent.
                table.PointValue = pointValue;
                return table;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-GetCreateRummyTable " + ex.Message);
                return null;
            }
        }
        #endregion

        #region Poker
        /// <summary>The game-type tab shown selected is the one the lobby filter holds.</summary>
        public GameLobbyViewModel()
        {
            // LobbyFilters is static, so each new lobby view model opens on the last chosen game
            // type. A flag is set only when the code matches one of AT, TX, OH, HILO, 5CARD, 6CARD
            // or 7CARD; any other code leaves all seven tabs off.
            string type = LobbyFilters.GameType;
            BtnAllSelected = type == "AT";
            BtnTexasSelected = type == "TX";
            BtnPLOSelected = type == "OH";
            BtnHiLoSelected = type == "HILO";
            Btn5CardsSelected = type == "5CARD";
            Btn6CardsSelected = type == "6CARD";
            Btn7CardsSelected = type == "7CARD";
            // Each image follows its flag, using the On name when selected and the Off name
            // otherwise. BtnFilterSelected is not set here and stays false.
            ImageAllSource = BtnAllSelected ? "GameLobbyBtnAllOn" : "GameLobbyBtnAllOff";
            ImageTexasSource = BtnTexasSelected ? "GameLobbyBtnNLHOn" : "GameLobbyBtnNLHOff";
            ImagePLOSource = BtnPLOSelected ? "GameLobbyBtnPLO4On" : "GameLobbyBtnPLO4Off";
            ImageHILOSource = BtnHiLoSelected ? "GameLobbyBtnHILOOn" : "GameLobbyBtnHILOOff";
            Image5CardsSource = Btn5CardsSelected ? "GameLobbyBtn5CardsOn" : "GameLobbyBtn5CardsOff";
            Image6CardsSource = Btn6CardsSelected ? "GameLobbyBtn6CardsOn" : "GameLobbyBtn6CardsOff";
            Image7CardsSource = Btn7CardsSelected ? "GameLobbyBtn7CardsOn" : "GameLobbyBtn7CardsOff";
        }

        bool _IsVisibleGestureAnimation, _IsShowNoDataFoundIcon, _IsFilterVisible, _IsMenuVisible, _IsIPhoneMenuVisible, _IsLegendinfoVisible;
        bool _BtnAllSelected, _BtnTexasSelected, _BtnPLOSelected, _BtnHiLoSelected, _Btn5CardsSelected, _Btn6CardsSelected, _Btn7CardsSelected, _BtnFilterSelected;
        string _ImageAllSource, _ImageTexasSource, _ImagePLOSource, _ImageHILOSource, _Image5CardsSource, _Image6CardsSource, _Image7CardsSource;
        string _Password;

        public bool IsVisibleGestureAnimation { get => _IsVisibleGestureAnimation; set => SetProperty(ref _IsVisibleGestureAnimation, value); }
        public bool IsShowNoDataFoundIcon { get => _IsShowNoDataFoundIcon; set => SetProperty(ref _IsShowNoDataFoundIcon, value); }
        public bool IsFilterVisible { get => _IsFilterVisible; set => SetProperty(ref _IsFilterVisible, value); }
        public bool IsMenuVisible { get => _IsMenuVisible; set => SetProperty(ref _IsMenuVisible, value); }
        public bool IsIPhoneMenuVisible { get => _IsIPhoneMenuVisible; set => SetProperty(ref _IsIPhoneMenuVisible, value); }
        public bool IsLegendinfoVisible { get => _IsLegendinfoVisible; set => SetProperty(ref _IsLegendinfoVisible, value); }
        public bool BtnAllSelected { get => _BtnAllSelected; set => SetProperty(ref _BtnAllSelected, value); }
        public bool BtnTexasSelected { get => _BtnTexasSelected; set => SetProperty(ref _BtnTexasSelected, value); }
        public bool BtnPLOSelected { get => _BtnPLOSelected; set => SetProperty(ref _BtnPLOSelected, value); }
        public bool BtnHiLoSelected { get => _BtnHiLoSelected; set => SetProperty(ref _BtnHiLoSelected, value); }
        public bool Btn5CardsSelected { get => _Btn5CardsSelected; set => SetProperty(ref _Btn5CardsSelected, value); }
        public bool Btn6CardsSelected { get => _Btn6CardsSelected; set => SetProperty(ref _Btn6CardsSelected, value); }
        public bool Btn7CardsSelected { get => _Btn7CardsSelected; set => SetProperty(ref _Btn7CardsSelected, value); }
        public bool BtnFilterSelected { get => _BtnFilterSelected; set => SetProperty(ref _BtnFilterSelected, value); }
        public string ImageAllSource { get => _ImageAllSource; set => SetProperty(ref _ImageAllSource, value); }
        public string ImageTexasSource { get => _ImageTexasSource; set => SetProperty(ref _ImageTexasSource, value); }
        public string ImagePLOSource { get => _ImagePLOSource; set => SetProperty(ref _ImagePLOSource, value); }
        public string ImageHILOSource { get => _ImageHILOSource; set => SetProperty(ref _ImageHILOSource, value); }
        public string Image5CardsSource { get => _Image5CardsSource; set => SetProperty(ref _Image5CardsSource, value); }
        public string Image6CardsSource { get => _Image6CardsSource; set => SetProperty(ref _Image6CardsSource, value); }
        public string Image7CardsSource { get => _Image7CardsSource; set => SetProperty(ref _Image7CardsSource, value); }

        /// <summary>The password typed in PasswordProtectedPanel.</summary>
        public string Password { get => _Password; set => SetProperty(ref _Password, value); }

        /// <summary>The ring tables of the chosen game type and hide filters; null when none match.</summary>
        public async Task<LobbyTables> GetLobbyTables()
        {
            try
            {
                // The filter values are read from the static LobbyFilters at call time, not from
                // this instance's tab flags.
                var request = new
                {
                    UserId = App.objMainUserViewModel.UserId,
                    GameType = LobbyFilters.GameType,
                    HideFullTbl = LobbyFilters.b_HideFullTbl,
                    HideEmptyTbl = LobbyFilters.b_HideEmptyTbl
                };
                string result = await WebServiceCall.GetDataFromAPI("GetLobbyTables", request);
                // A null reply is turned into JSON null, so it returns null, just as an exception
                // does.
                return JsonConvert.DeserializeObject<LobbyTables>(result ?? "null");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-GetLobbyTables " + ex.Message);
                return null;
            }
        }

        /// <summary>How many seats the player holds at tables other than tableid.</summary>
        public async Task<TableActiveStatus> GetTablesGamePlayCheck(long tableid)
        {
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("GetTablesGamePlayCheck", new { UserId = App.objMainUserViewModel.UserId, tableid });
                // Callers never get null: a JSON null reply, a null reply that throws, and any
                // other error all give a new default TableActiveStatus.
                return JsonConvert.DeserializeObject<TableActiveStatus>(result) ?? new TableActiveStatus();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-GetTablesGamePlayCheck " + ex.Message);
                return new TableActiveStatus();
            }
        }
        #endregion
    }
}
