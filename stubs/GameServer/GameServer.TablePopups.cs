// The stand-in for the game's server (not a product): web API methods and table-socket commands
// of the rummy table's popups (profiles, report, avatar, host tools, buy-in, chat, exit).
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

        /// <summary>{UserId} → {TotalHands, TotalGames, VPIP, Winner, Fish}, or null for an unknown player.</summary>
        object GetProfileDataOnTable(JObject request)
        {
            var player = State.FindPlayer(Id(request["UserId"]));
            if (player == null)
                return null;
            State.ProfileCounts.TryGetValue(player.UserId, out var counts);
            return counts ?? new TableProfileCounts();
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
            if (!State.PopupTables.TryGetValue(Id(request["TableId"]), out var table))
            {
                Write("UpdateClubTable unknown table " + request["TableId"]);
                return "0";
            }
            table.IsAuthorisedBuyIn = (bool?)request["IsAuthorisedBuyIn"] ?? false;
            table.IsAutoExtension = (bool?)request["IsAutoExtension"] ?? false;
            Write("UpdateClubTable " + table.TableId + " authorised " + table.IsAuthorisedBuyIn + " extension " + table.IsAutoExtension);
            return "1";
        }

        /// <summary>{TableId} → the table's waiting requests [{UserId, NickName, ProfileImageURL, MinLimit}].</summary>
        object GetAuthorisedPlayerList(JObject request)
        {
            if (!State.PopupTables.TryGetValue(Id(request["TableId"]), out var table))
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
            if (!State.PopupTables.TryGetValue(Id(request["TableId"]), out var table)
                || !(table.HostQueue.FirstOrDefault(r => r.UserId == userId) is AuthorisedRequest waiting))
            {
                Write("AuthorisedBuyinPlayersStatus no request of " + userId);
                return "0";
            }
            table.HostQueue.Remove(waiting);
            bool accept = (bool?)request["Flag"] ?? false;
            if (accept && !table.Seats.ContainsKey(waiting.SeatNo) && !table.Reserved.ContainsKey(waiting.SeatNo))
                table.Reserved[waiting.SeatNo] = waiting.NickName;
            Write("AuthorisedBuyinPlayersStatus " + waiting.NickName + (accept ? " accepted" : " rejected"));
            return "1";
        }

        /// <summary>
        /// Runs one of the popups' table-socket commands (fields[0] its name, "|"-split, without "!")
        /// from the player with this e-mail (user name) at the table. send answers the player,
        /// broadcast goes to everyone at the table, seatChanged(seat) is called after a seat's
        /// player or chips change (the table socket answers it with SETDETAILS). Returns false for
        /// a command it does not handle, and for SEATRESERVEDREQ at a table without authorised
        /// buy-in (a plain reservation, the table socket's own).
        /// </summary>
        public bool TablePopupCommand(PopupTable table, string email, string[] fields, Action<string> send, Action<string> broadcast, Action<int> seatChanged)
        {
            var player = State.FindPlayer(email);
            string Field(int i) => fields.Length > i ? fields[i] : "";
            double Amount(int i) => double.TryParse(Field(i), NumberStyles.Any, CultureInfo.InvariantCulture, out double a) ? a : 0;
            int SeatNo(int i) => int.TryParse(Field(i), out int n) ? n : 0;
            switch (fields[0])
            {
                case "RELOADCREDIT":
                    {
                        // RELOADCREDIT|{email}|{amount}|{tableId}|BACK|{email}|{tableId}
                        int seat = table.SeatOf(email);
                        double amount = Amount(2);
                        if (player == null || seat == 0 || amount <= 0 || amount > player.PlayerChip)
                        {
                            Write("table RELOADCREDIT " + email + " " + Field(2) + " refused");
                            return true;
                        }
                        player.PlayerChip -= amount;
                        table.Seats[seat].Credit += amount;
                        Write("table RELOADCREDIT " + email + " " + Field(2));
                        seatChanged(seat);
                        return true;
                    }
                case "LOGIN":
                    {
                        // LOGIN|{email}|{seat}|{gameId}|{tableId}|{amount}|{moneyType}
                        int seat = SeatNo(2);
                        double amount = Amount(5);
                        bool reserved = table.Reserved.TryGetValue(seat, out var holder) && string.Equals(holder, email, StringComparison.OrdinalIgnoreCase);
                        double balance = player == null ? 0 : Field(6) == "R" ? player.PlayerChip : player.PlayerPlayChip;
                        if (player == null || !reserved || amount < table.Minlimit || amount > balance || table.SeatOf(email) != 0)
                        {
                            Write("table LOGIN " + email + " seat " + seat + " " + Field(5) + " refused");
                            return true;
                        }
                        if (Field(6) == "R") player.PlayerChip -= amount; else player.PlayerPlayChip -= amount;
                        table.Reserved.Remove(seat);
                        table.Seats[seat] = new PopupSeat { Email = player.UserName, Credit = amount };
                        Write("table LOGIN " + email + " seat " + seat + " " + Field(5));
                        seatChanged(seat);
                        return true;
                    }
                case "UNRESERVE":
                    {
                        int seat = SeatNo(2);
                        if (table.Reserved.TryGetValue(seat, out var holder) && string.Equals(holder, email, StringComparison.OrdinalIgnoreCase))
                            table.Reserved.Remove(seat);
                        Write("table UNRESERVE " + email + " seat " + seat);
                        return true;
                    }
                case "SEATRESERVEDREQ":
                    {
                        if (!table.IsAuthorisedBuyIn || player == null)
                            return false;
                        if (table.HostQueue.All(r => r.UserId != player.UserId))
                            table.HostQueue.Add(new AuthorisedRequest { UserId = player.UserId, NickName = player.UserName, SeatNo = SeatNo(2), MinLimit = table.Minlimit });
                        Write("table SEATRESERVEDREQ " + email + " queued for the host");
                        return true;
                    }
                case "CHAT":
                    // CHAT|{text}|{seat} → CHAT|{email}>{text} to the table
                    Write("table CHAT " + email + ": " + Field(1));
                    broadcast("CHAT|" + email + ">" + Field(1) + "!");
                    return true;
                case "EMOJI":
                case "REBUYOK":
                case "REBUYOKY":
                case "ICMACCEPT":
                case "ICMDECLINED":
                    table.Recorded.Add(string.Join("|", fields));
                    Write("table " + string.Join("|", fields));
                    return true;
                case "ISAUTHORISED":
                case "ISHOSTACCEPT":
                case "ISHOSTREJECT":
                case "AUTHCOUNT":
                    Write("table " + string.Join("|", fields));
                    return true;
                case "LOGGEDOUTPLAYER":
                    {
                        int seat = table.SeatOf(email);
                        if (seat != 0)
                        {
                            if (player != null)
                                player.PlayerChip += table.Seats[seat].Credit;
                            table.Seats.Remove(seat);
                            seatChanged(seat);
                        }
                        foreach (var reservation in table.Reserved.Where(r => string.Equals(r.Value, email, StringComparison.OrdinalIgnoreCase)).ToList())
                            table.Reserved.Remove(reservation.Key);
                        Write("table LOGGEDOUTPLAYER " + email + (seat != 0 ? " seat " + seat + " freed" : ""));
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Ends a cash round: SHOWWINNER|{winner}|{points}|Y to the table (the players may rejoin),
        /// and every seat is freed, its chips back to the player's balance.
        /// </summary>
        public void EndCashRound(PopupTable table, string winner, double points, Action<string> broadcast)
        {
            broadcast(string.Format(CultureInfo.InvariantCulture, "SHOWWINNER|{0}|{1}|Y!", winner, points));
            foreach (var seat in table.Seats.ToList())
            {
                var player = State.FindPlayer(seat.Value.Email);
                if (player != null)
                    player.PlayerChip += seat.Value.Credit;
                table.Seats.Remove(seat.Key);
            }
            Write("table " + table.TableId + " round won by " + winner + ", seats freed");
        }
    }
}
