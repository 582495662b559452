/*
 * Loads the poker hand rankings list for the table popup, as another part of the partial
 * GameTablePopupViewModel. The list starts empty. GetHandRankingsList asks the server with an
 * empty request object and replaces the whole list only when a non-empty reply arrives. Failures
 * are logged, and the list is kept as it was.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CallaLio.ViewModels.GameTables
{
    public partial class GameTablePopupViewModel
    {
        private List<HandRanking> _HandRankingsList = new List<HandRanking>();
        public List<HandRanking> HandRankingsList
        {
            get { return _HandRankingsList; }
            set { SetProperty(ref _HandRankingsList, value); }
        }

        /// <summary>Loads the poker hand rankings, best first, from GetHandRankingsList.</summary>
        public async Task GetHandRankingsList()
        {
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("GetHandRankingsList", new { });
                // A null or empty reply keeps the current list; a reply of JSON null would set it
                // to null.
                if (!string.IsNullOrEmpty(result))
                    HandRankingsList = JsonConvert.DeserializeObject<List<HandRanking>>(result);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablePopupViewModel-GetHandRankingsList " + ex.Message);
            }
        }
    }
}
