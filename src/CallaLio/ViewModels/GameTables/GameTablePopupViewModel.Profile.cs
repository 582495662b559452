/*
 * Backs the table's player-profile popup. GetProfileDataOnTable fetches a player's counts by id
 * and copies them into the Career_ properties the view binds to. SaveComplaint posts a report on
 * the player held in lblUserId, built from the three flag properties and ComplaintText, and raises
 * ClosePopup when it succeeds. Both calls go through WebServiceCall.GetDataFromAPI and log
 * failures through ModCommon.TraceLog instead of throwing. lblUserId must already hold the
 * reported player before SaveComplaint runs, because the request takes the value as it stands.
 */
using System;
using System.Threading.Tasks;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace CallaLio.ViewModels.GameTables
{
    /// <summary>
    /// The table's profile popups: a player's name, id, counts, the note on them (colour, tag,
    /// mute) and a report about them.
    /// </summary>
    public partial class GameTablePopupViewModel : ChangePropertyClass
    {
        /// <summary>
        /// Raised only by SaveComplaint, after the server answers "1"; a refused or thrown save
        /// leaves the popup open.
        /// </summary>
        public event Action ClosePopup;

        string _lblUserName;
        public string lblUserName { get => _lblUserName; set => SetProperty(ref _lblUserName, value); }

        long _lblUserId;
        public long lblUserId { get => _lblUserId; set => SetProperty(ref _lblUserId, value); }

        /// <summary>
        /// These flags raise no change notice, unlike the properties around them; SaveComplaint
        /// sends whatever they hold at the moment of the call.
        /// </summary>
        public bool IsAbuseLang { get; set; }
        public bool IsCheating { get; set; }
        public bool IsDumping { get; set; }
        public bool IsPlayerMute { get; set; }

        string _ComplaintText = "";
        public string ComplaintText { get => _ComplaintText; set => SetProperty(ref _ComplaintText, value); }

        string _FNoteColor, _SNoteColor, _TNoteColor, _FourNoteColor, _FifthNoteColor, _SixNoteColor;
        public string FNoteColor { get => _FNoteColor; set => SetProperty(ref _FNoteColor, value); }
        public string SNoteColor { get => _SNoteColor; set => SetProperty(ref _SNoteColor, value); }
        public string TNoteColor { get => _TNoteColor; set => SetProperty(ref _TNoteColor, value); }
        public string FourNoteColor { get => _FourNoteColor; set => SetProperty(ref _FourNoteColor, value); }
        public string FifthNoteColor { get => _FifthNoteColor; set => SetProperty(ref _FifthNoteColor, value); }
        public string SixNoteColor { get => _SixNoteColor; set => SetProperty(ref _SixNoteColor, value); }

        string _TagText = "";
        public string TagText { get => _TagText; set => SetProperty(ref _TagText, value); }

        public string NoteColorCode { get; set; } = "";

        string _PlayerImageURL;
        public string PlayerImageURL { get => _PlayerImageURL; set => SetProperty(ref _PlayerImageURL, value); }

        /// <summary>
        /// Transparent until set, so no player colour shows before one is assigned.
        /// </summary>
        Color _PlayerCodeColor = Color.Transparent;
        public Color PlayerCodeColor { get => _PlayerCodeColor; set => SetProperty(ref _PlayerCodeColor, value); }

        double _Career_VIPI;
        public double Career_VIPI { get => _Career_VIPI; set => SetProperty(ref _Career_VIPI, value); }

        /// <summary>
        /// These start at "0" so the view shows zeros until the reply to GetProfileDataOnTable
        /// arrives.
        /// </summary>
        string _Career_TotalHands = "0", _Career_TotalGames = "0", _Career_Winner = "0", _Career_Fish = "0";
        public string Career_TotalHands { get => _Career_TotalHands; set => SetProperty(ref _Career_TotalHands, value); }
        public string Career_TotalGames { get => _Career_TotalGames; set => SetProperty(ref _Career_TotalGames, value); }
        public string Career_Winner { get => _Career_Winner; set => SetProperty(ref _Career_Winner, value); }
        public string Career_Fish { get => _Career_Fish; set => SetProperty(ref _Career_Fish, value); }

        /// <summary>Reads a player's counts from the server into the Career_ values.</summary>
        public async Task<ProfileDataOnTable> GetProfileDataOnTable(long UserId)
        {
            try
            {
                var json = await WebServiceCall.GetDataFromAPI("GetProfileDataOnTable", new { UserId });
                var data = JsonConvert.DeserializeObject<ProfileDataOnTable>(json);
                // A JSON null reply deserializes to null, so the Career_ values keep the previous
                // player's numbers and null is returned, the same as after an exception.
                if (data != null)
                {
                    Career_TotalHands = data.TotalHands;
                    Career_TotalGames = data.TotalGames;
                    // VPIP from the reply is stored in Career_VIPI under that name.
                    Career_VIPI = data.VPIP;
                    Career_Winner = data.Winner;
                    Career_Fish = data.Fish;
                }
                return data;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablePopupViewModel-GetProfileDataOnTable " + ex.Message);
                return null;
            }
        }

        /// <summary>Reports the player lblUserId; closes the report on "1".</summary>
        public async Task SaveComplaint()
        {
            try
            {
                var json = await WebServiceCall.GetDataFromAPI("SaveComplaint", new
                {
                    UserId = lblUserId,
                    ReportedBy = App.objMainUserViewModel.UserId,
                    IsAbuseLang,
                    IsCheating,
                    IsDumping,
                    ComplaintText
                });
                // A numeric 1 and the string "1" both pass: the untyped deserializer gives a long
                // 1 or a string "1", and Convert.ToString turns either into "1". Any other reply,
                // such as 0, shows the toast and leaves the popup open.
                if (Convert.ToString(JsonConvert.DeserializeObject(json)) == "1")
                    ClosePopup?.Invoke();
                else
                    CustomToast.ShortMessage("Failed to submit complaint.");
            }
            catch (Exception ex)
            {
                // Errors are only logged, so no toast shows and ClosePopup is not raised.
                ModCommon.TraceLog("Error GameTablePopupViewModel-SaveComplaint " + ex.Message);
            }
        }
    }
}
