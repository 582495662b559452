/*
 * Loads tournament data for the shared popups. GetRummyTourneyList rebuilds the shared
 * running-tournament list from the lobby data, keeping only the rummy tournaments the player has
 * joined that are running. GetRunningTourneyData finds the table where the player sits in a poker
 * tournament and hands it to the multi-table control. Both methods log errors and swallow them.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CallaLio.ViewModels.CommanPages
{
    /// <summary>
    /// The view model of the shared popups.
    /// </summary>
    public class CommonPagesViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Fills ModCommon.RummyRunningTourneyList with the player's running rummy tournaments,
        /// each ticked.
        /// </summary>
        public async Task GetRummyTourneyList()
        {
            try
            {
                // Asks for tournament type "A" and sends the player's email as NickName.
                var request = new RummyTourneyModel { TourneyType = "A", SkinID = App.objMainUserViewModel.SkinID, NickName = App.objMainUserViewModel.UserEmail };
                string result = await WebServiceCall.GetDataFromAPI("GetTourneyLobbyData", request);
                // A JSON null reply becomes an empty list, so the loop below simply adds nothing.
                var list = JsonConvert.DeserializeObject<List<RummyTournamentList>>(result) ?? new List<RummyTournamentList>();
                // Cleared only after the reply has parsed, so a parse failure keeps the previous
                // entries; a successful call replaces them all.
                ModCommon.RummyRunningTourneyList.Clear();
                // Keeps rows whose Joined is exactly "1" and whose Status is "Run" in any case;
                // for example, Status "RUN" passes but Joined "true" does not.
                foreach (var row in list.Where(m => m.Joined == "1" && string.Equals(m.Status, "Run", StringComparison.OrdinalIgnoreCase)))
                {
                    // Every row added starts ticked, with the fixed game id, the game type "Rummy"
                    // and the ticked checkbox image.
                    ModCommon.RummyRunningTourneyList.Add(new RunningTourneyItem
                    {
                        IsTourneyChecked = true,
                        GameID = "17",
                        TournamentId = row.TournamentId,
                        TournamentName = row.TournamentName,
                        TableID = row.TableId,
                        TournamentGameType = "Rummy",
                        TournamentCheckBoxImage = "Tourney_TickOn",
                    });
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommonPagesViewModel-GetRummyTourneyList " + ex.Message);
            }
        }

        /// <summary>Opens the table where the player sits in that running poker tournament.</summary>
        public async Task GetRunningTourneyData(string tourId)
        {
            try
            {
                var request = new TourneyLobbyFilter { TourId = tourId, UserId = App.objMainUserViewModel.UserId };
                string result = await WebServiceCall.GetDataFromAPI("GetTourneyTables", request);
                var tables = JsonConvert.DeserializeObject<List<TourneyTableData>>(result) ?? new List<TourneyTableData>();
                // The first table with IsPlayerSeated is taken; if none is seated, nothing is
                // opened.
                var seated = tables.FirstOrDefault(t => t.IsPlayerSeated);
                if (seated != null)
                {
                    // The table is given to the multi-table control before the
                    // "ShowTableGameTable" message is sent, so it is in place when that message is
                    // handled.
                    ModCommon.ImplemultiTable.NotifyMultiGameTableControl(seated);
                    MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommonPagesViewModel-GetRunningTourneyData " + ex.Message);
            }
        }
    }
}
