// The stand-in for the game's server (not a product): web API methods of the rummy table's popups
// (profiles, report, avatar, host tools).
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class GameServer
    {
        void RegisterTablePopupsHandlers()
        {
            Handlers["GetProfileDataOnTable"] = GetProfileDataOnTable;
            Handlers["SaveComplaint"] = SaveComplaint;
            Handlers["SavePlayerAvatar"] = SavePlayerAvatar;
            Handlers["UploadProfileImage"] = UploadProfileImage;
            Handlers["UpdateClubTable"] = UpdateClubTable;
            Handlers["GetAuthorisedPlayerList"] = GetAuthorisedPlayerList;
            Handlers["AuthorisedBuyinPlayersStatus"] = AuthorisedBuyinPlayersStatus;
        }

        static long Id(JToken token) => long.TryParse((string)token, out long id) ? id : 0;

        /// <summary>{UserId} → {TotalHands, TotalGames, VPIP, Winner, Fish}: the player's hands dealt, seats
        /// taken and hands won at the rummy tables (rummy has no VPIP or Fish); null for an unknown player.</summary>
        object GetProfileDataOnTable(JObject request)
        {
            var player = State.FindPlayer(Id(request["UserId"]));
            if (player == null)
                return null;
            return new
            {
                TotalHands = player.HandsDealt.ToString(CultureInfo.InvariantCulture),
                TotalGames = player.SeatsTaken.ToString(CultureInfo.InvariantCulture),
                VPIP = 0.0,
                Winner = player.HandsWon.ToString(CultureInfo.InvariantCulture),
                Fish = "0",
            };
        }

        /// <summary>{UserId, ReportedBy, IsAbuseLang, IsCheating, IsDumping, ComplaintText} → "1" stored;
        /// "0" for an unknown player or a report with no reason and no text.</summary>
        object SaveComplaint(JObject request)
        {
            var complaint = request.ToObject<Complaint>();
            bool empty = !complaint.IsAbuseLang && !complaint.IsCheating && !complaint.IsDumping && string.IsNullOrWhiteSpace(complaint.ComplaintText);
            if (State.FindPlayer(complaint.UserId) == null || State.FindPlayer(complaint.ReportedBy) == null || empty)
            {
                Write("SaveComplaint refused");
                return "0";
            }
            State.Complaints.Add(complaint);
            Write("SaveComplaint " + complaint.UserId + " by " + complaint.ReportedBy);
            return "1";
        }

        /// <summary>{UserId, AvatarName} → "1" stored, "0" for an unknown player or no name.</summary>
        object SavePlayerAvatar(JObject request) => SaveImage(request, "AvatarName", name => name);

        /// <summary>{UserId, ProfileImage (base64)} → "1" stored, "0" for an unknown player or no image.</summary>
        object UploadProfileImage(JObject request) => SaveImage(request, "ProfileImage", image => "upload:" + Convert.FromBase64String(image).Length);

        object SaveImage(JObject request, string field, Func<string, string> stored)
        {
            var player = State.FindPlayer(Id(request["UserId"]));
            string value = (string)request[field];
            if (player == null || string.IsNullOrEmpty(value))
            {
                Write(field + " refused");
                return "0";
            }
            State.ProfileImages[player.UserId] = stored(value);
            Write(field + " " + player.UserName + " " + State.ProfileImages[player.UserId]);
            return "1";
        }

        /// <summary>{SkinId, TableId, GameID, IsAuthorisedBuyIn, IsAutoExtension, OperationMode} →
        /// "1" with the host's settings stored, "0" for an unknown table.</summary>
        object UpdateClubTable(JObject request)
        {
            if (!State.RummyTables.TryGetValue((int)Id(request["TableId"]), out var table))
            {
                Write("UpdateClubTable unknown table " + request["TableId"]);
                return "0";
            }
            table.IsAuthorisedBuyIn = (bool?)request["IsAuthorisedBuyIn"] ?? false;
            table.IsAutoExtension = (bool?)request["IsAutoExtension"] ?? false;
            Write("UpdateClubTable " + table.TableID + " authorised " + table.IsAuthorisedBuyIn + " extension " + table.IsAutoExtension);
            return "1";
        }

        /// <summary>{TableId} → the table's waiting requests [{UserId, NickName, ProfileImageURL, MinLimit}].</summary>
        object GetAuthorisedPlayerList(JObject request)
        {
            if (!State.RummyTables.TryGetValue((int)Id(request["TableId"]), out var table))
                return new object[0];
            return table.HostQueue.Select(r => new
            {
                UserId = r.UserId.ToString(CultureInfo.InvariantCulture),
                r.NickName,
                ProfileImageURL = State.ProfileImages.TryGetValue(r.UserId, out var image) ? image : "",
                MinLimit = r.MinLimit.ToString(CultureInfo.InvariantCulture),
            }).ToArray();
        }

        /// <summary>{TableId, UserID, Flag} → "1" and the request leaves the queue (Flag true also
        /// reserves its seat), or "0" when no such request waits.</summary>
        object AuthorisedBuyinPlayersStatus(JObject request)
        {
            long userId = Id(request["UserID"]);
            if (!State.RummyTables.TryGetValue((int)Id(request["TableId"]), out var table)
                || !(table.HostQueue.FirstOrDefault(r => r.UserId == userId) is AuthorisedRequest waiting))
            {
                Write("AuthorisedBuyinPlayersStatus no request of " + userId);
                return "0";
            }
            table.HostQueue.Remove(waiting);
            bool accept = (bool?)request["Flag"] ?? false;
            if (accept && table.Seat(waiting.SeatNo) is RummySeat seat && seat.IsFree && seat.ReservedBy == null)
                seat.ReservedBy = State.FindPlayer(userId);
            Write("AuthorisedBuyinPlayersStatus " + waiting.NickName + (accept ? " accepted" : " rejected"));
            return "1";
        }
    }
}
