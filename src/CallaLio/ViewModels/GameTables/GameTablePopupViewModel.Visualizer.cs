/*
 * Holds the filter state of the hand-replayer picker and turns it into a GetVisualizerHands
 * request. The start and end dates are kept as yyyy-MM-dd strings, the game type as a code in
 * SelectedGameType, and WON, LOST or ALL in VisualizerHandType. SetVisualizerHandType sets that
 * last value together with the three toggle images. GetVisualizerHands sends all of these with the
 * main user's id and returns the deserialized hand list.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace CallaLio.ViewModels.GameTables
{
    /// <summary>
    /// The replayer picker's filters (SelectHandForVisualizer): a date range, a game type and
    /// won / lost / all hands, and the search over the player's finished hands.
    /// </summary>
    public partial class GameTablePopupViewModel
    {
        public const string VisualizerDateFormat = "yyyy-MM-dd";
        /// <summary>
        /// Both dates start as today, so the first search covers a single day. The invariant
        /// culture keeps a Gregorian year and Western digits whatever the device culture is.
        /// </summary>
        private string _V_StartDate = DateTime.Today.ToString(VisualizerDateFormat, CultureInfo.InvariantCulture);
        private string _V_EndDate = DateTime.Today.ToString(VisualizerDateFormat, CultureInfo.InvariantCulture);
        private string _SelectedGameName = "All";
        private bool _EnableVisualizerFilters = true, _IsShowLoader;
        /// <summary>
        /// These match the ALL default of VisualizerHandType: the All image starts on and the other
        /// two start off.
        /// </summary>
        private string _MyWonHandImageSource = "VisualizerWonOff", _MyLostHandImageSource = "VisualizerLostOff", _AllHandsImageSource = "VisualizerAllOn";

        /// <summary>The game type's code (AT for any), as GameTypeList codes it.</summary>
        public string SelectedGameType = "AT";
        /// <summary>WON, LOST or ALL.</summary>
        public string VisualizerHandType = "ALL";

        public string V_StartDate
        {
            get { return _V_StartDate; }
            set { SetProperty(ref _V_StartDate, value); }
        }

        public string V_EndDate
        {
            get { return _V_EndDate; }
            set { SetProperty(ref _V_EndDate, value); }
        }

        public string SelectedGameName
        {
            get { return _SelectedGameName; }
            set { SetProperty(ref _SelectedGameName, value); }
        }

        public bool EnableVisualizerFilters
        {
            get { return _EnableVisualizerFilters; }
            set { SetProperty(ref _EnableVisualizerFilters, value); }
        }

        public bool IsShowLoader
        {
            get { return _IsShowLoader; }
            set { SetProperty(ref _IsShowLoader, value); }
        }

        public string MyWonHandImageSource
        {
            get { return _MyWonHandImageSource; }
            set { SetProperty(ref _MyWonHandImageSource, value); }
        }

        public string MyLostHandImageSource
        {
            get { return _MyLostHandImageSource; }
            set { SetProperty(ref _MyLostHandImageSource, value); }
        }

        public string AllHandsImageSource
        {
            get { return _AllHandsImageSource; }
            set { SetProperty(ref _AllHandsImageSource, value); }
        }

        /// <summary>Picks WON, LOST or ALL hands; the chosen filter's image shows on, the others off.</summary>
        public void SetVisualizerHandType(string handType)
        {
            // Any string is stored here and later sent as HandType. A string that is none of the
            // three turns all three images off.
            VisualizerHandType = handType;
            MyWonHandImageSource = handType == "WON" ? "VisualizerWonOn" : "VisualizerWonOff";
            MyLostHandImageSource = handType == "LOST" ? "VisualizerLostOn" : "VisualizerLostOff";
            AllHandsImageSource = handType == "ALL" ? "VisualizerAllOn" : "VisualizerAllOff";
        }

        /// <summary>The player's hands that match the filters, newest first, from GetVisualizerHands.</summary>
        public async Task<List<VisualizerHand>> GetVisualizerHands()
        {
            try
            {
                HandVisualizerFilter filter = new HandVisualizerFilter
                {
                    UserId = App.objMainUserViewModel.UserId,
                    FromDate = V_StartDate,
                    ToDate = V_EndDate,
                    GameType = SelectedGameType,
                    HandType = VisualizerHandType
                };
                string result = await WebServiceCall.GetDataFromAPI("GetVisualizerHands", filter);
                // An empty or null reply falls through to the empty list below. A reply of JSON
                // null deserializes to null, and that null is returned as is.
                if (!string.IsNullOrEmpty(result))
                    return JsonConvert.DeserializeObject<List<VisualizerHand>>(result);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablePopupViewModel-GetVisualizerHands " + ex.Message);
            }
            // This line is also reached after an exception, so apart from a JSON null reply,
            // callers get a list, possibly empty.
            return new List<VisualizerHand>();
        }
    }
}
