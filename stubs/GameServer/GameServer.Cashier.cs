// The stand-in for the game's server (not a product): the cashier's web API methods, the payment
// gateway's page and the KYC upload.
using System.Globalization;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class GameServer
    {
        public const double TdsRate = 0.30, WagerChargeRate = 0.05;
        const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        void RegisterCashierHandlers()
        {
            foreach (var seed in State.Cashier.BankAccounts)
                State.FindPlayer(seed["UserName"])?.BankAccounts.Add(new SavedBankAccount
                {
                    Id = ++State.NextCashierId, BankID = seed["BankID"], BankName = seed["BankName"], AccountNumber = seed["AccountNumber"],
                    IFSCCode = seed["IFSCCode"], FirstName = seed["FirstName"], LastName = seed["LastName"]
                });
            // The login also hands out the token that the KYC upload's Basic auth carries.
            if (Handlers.TryGetValue("PlayerLogin", out var login))
                Handlers["PlayerLogin"] = body =>
                {
                    var reply = JObject.FromObject(login(body));
                    var player = State.FindPlayer((string)body["UserName"]);
                    if ((string)reply["Status"] == "1" && player != null)
                        reply["PlayerToken"] = player.PlayerToken = Guid.NewGuid().ToString("N");
                    return reply;
                };
            Handlers["GetPlayerBalance"] = body => Cashier(body, p => new { p.PlayerChip, p.VIPChips, EmailId = p.Email, p.IsEmailVerified });
            Handlers["GetTransactionHistory"] = body => Cashier(body, p => p.History.AsEnumerable().Reverse()
                .Select(e => new { TYPE = e.Type, e.Amount, DATE = e.Date.ToString(TimeFormat, CultureInfo.InvariantCulture), REFERENCE = e.Reference }).ToList());
            Handlers["DepositMoney"] = body => Cashier(body, p => DepositMoney(p, body));
            Handlers["GetDepositStatus"] = body => Cashier(body, p =>
            {
                var order = p.Orders.FirstOrDefault(o => o.OrderId == (string)body["OrderId"]);
                return order == null ? (object)"Unknown order" : new { order.OrderId, order.Amount, Status = order.Paid ? "PAID" : "UNPAID" };
            });
            Handlers["GetPaymentGatewayNotes"] = body => Cashier(body, p => string.Format(CultureInfo.InvariantCulture,
                "TDS is {0}% of the winnings withdrawn; a wager charge of {1}% applies while the wager is below the deposits. Pending requests: {2}",
                TdsRate * 100, WagerChargeRate * 100, p.Withdrawals.Count(w => w.Status == "PENDING")));
            Handlers["GetAllBanks"] = body => State.Cashier.Banks;
            Handlers["SaveBankDetails"] = body => Cashier(body, p => SaveBankDetails(p, body));
            Handlers["GetSavedBankAccounts"] = body => Cashier(body, p => p.BankAccounts.Select(a => new
            {
                BankAccounts = new
                {
                    BANK_ACC_ID = a.Id, ACC_NO = a.AccountNumber, a.BankName, IFSC_CODE = a.IFSCCode, FIRST_NAME = a.FirstName, LAST_NAME = a.LastName,
                    ACC_ADD1 = (string)null, ACC_ADD2 = (string)null, ACC_ADD3 = (string)null, BRANCH_NAME = (string)null
                },
                STATUS_MSG = a.HasDocument ? "VERIFIED" : "UPLOAD KYC",
                IS_AUTHENTICATED_BANK_ACCOUNT = a.HasDocument
            }).ToList());
            Handlers["GetPlayerWithdrawAccountDetails"] = body => Cashier(body, p =>
            {
                var account = p.BankAccounts.FirstOrDefault(a => a.BankName == (string)body["BankName"]);
                return account == null ? "" : account.AccountNumber + "|" + account.FirstName + " " + account.LastName;
            });
            Handlers["GetPendingWithdrawRequests"] = body => Cashier(body, p => p.Withdrawals.Where(w => w.Status == "PENDING")
                .Select(w => new { w.RequestId, w.TransId, WithdrawDate = w.Date, w.Amount, w.Status }).ToList());
            Handlers["GetWithdrawConditions"] = body => Cashier(body, p => WithdrawRefusal(p, body) ?? (object)WithdrawBreakdown(p, Amount(body)));
            Handlers["WithdrawRequest"] = body => Cashier(body, p => WithdrawRefusal(p, body) ?? WithdrawRequest(p, body));
            Handlers["CancelPendingRequest"] = CancelPendingRequest;
            Handlers["GetRedeemPointsStructure"] = body => State.Cashier.RedeemSlabs;
            Handlers["RedeemVIPPoints"] = body => Cashier(body, RedeemVIPPoints);
            Handlers["GetKYCStatus"] = body => Cashier(body, p => new
            {
                KYCStatus = p.Kyc.Status, KYCNote = p.Kyc.Note, PANCardNumber = p.Kyc.PAN, AdharCardNumber = p.Kyc.Aadhaar, p.Kyc.FirstName, p.Kyc.LastName
            });
            Handlers["SaveKYCDocument"] = body => Cashier(body, p => SaveKyc(p, (string)body["PANCardNumber"], (string)body["AdharCardNumber"], (string)body["FirstName"], (string)body["LastName"]));
            Handlers["GetPlayerMessages"] = body => Cashier(body, p =>
            {
                Write("GetPlayerMessages " + p.UserName + " from " + body["StartIndex"]);
                return p.Messages.AsEnumerable().Reverse().Skip((int?)body["StartIndex"] ?? 0).Take((int?)body["PageSize"] ?? 20)
                    .Select(m => new { m.Subject, m.Message, MessageDate = m.Date.ToString(TimeFormat, CultureInfo.InvariantCulture) }).ToList();
            });
            Handlers["ChangeEmailAddress"] = body => Cashier(body, p =>
            {
                string email = ((string)body["EmailId"])?.Trim();
                if (string.IsNullOrEmpty(email) || !email.Contains('@'))
                    return "Please enter a valid email id";
                if (State.Players.Any(o => o != p && string.Equals(o.Email, email, StringComparison.OrdinalIgnoreCase)))
                    return "3";
                p.Email = email;
                p.IsEmailVerified = false;
                return "1";
            });
            RawHandlers["/api/UploadKYCDocument"] = UploadKycDocument;
            RawHandlers["/Gateway/Pay"] = GatewayPage;
        }

        /// <summary>Runs a cashier method for the request's player (by UserId).</summary>
        object Cashier(JObject body, Func<Player, object> method)
        {
            var player = State.FindPlayer((long?)body["UserId"] ?? 0);
            if (player == null)
                return "Unknown player";
            return method(player);
        }

        static double Amount(JObject body) =>
            double.TryParse((string)body["Amount"], NumberStyles.Float, CultureInfo.InvariantCulture, out double amount) ? amount : 0;

        /// <summary>An event in the player's history, with a message about it.</summary>
        void Record(Player player, string type, double amount, string reference, string message)
        {
            var now = DateTime.UtcNow;
            player.History.Add(new CashierEvent { Type = type, Amount = amount, Date = now, Reference = reference });
            player.Messages.Add(new CashierMessage { Subject = type, Message = message, Date = now });
            Write(type + " " + player.UserName + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + reference);
        }

        object DepositMoney(Player player, JObject body)
        {
            double amount = Amount(body);
            if (amount <= 0)
                return "Please enter a valid amount";
            string promo = ((string)body["PromoCode"])?.Trim();
            if (!string.IsNullOrEmpty(promo) && !State.Cashier.PromoCodes.Contains(promo, StringComparer.OrdinalIgnoreCase))
                return "Invalid promo code";
            var order = new DepositOrder { OrderId = "ORD" + (++State.NextCashierId), Amount = amount, PromoCode = promo, Gateway = (string)body["PaymentGatewayType"] };
            player.Orders.Add(order);
            Write("DepositMoney " + player.UserName + " " + order.OrderId + " " + amount.ToString(CultureInfo.InvariantCulture) + " unpaid");
            return new { order.OrderId, PaymentUrl = BaseUrl + "/Gateway/Pay?OrderId=" + order.OrderId };
        }

        /// <summary>The gateway's answer for an order (only the tests pay): credits the deposit once.</summary>
        public bool PayOrder(string orderId)
        {
            lock (State.Lock)
            {
                foreach (var player in State.Players)
                {
                    var order = player.Orders.FirstOrDefault(o => o.OrderId == orderId);
                    if (order == null || order.Paid)
                        continue;
                    order.Paid = true;
                    player.PlayerChip += order.Amount;
                    Record(player, "DEPOSIT", order.Amount, order.OrderId, "Your deposit of " + order.Amount + " is credited.");
                    return true;
                }
                return false;
            }
        }

        /// <summary>The gateway's page: shows the order; it stays unpaid.</summary>
        void GatewayPage(HttpListenerContext context)
        {
            string orderId = context.Request.QueryString["OrderId"];
            DepositOrder order;
            lock (State.Lock)
                order = State.Players.SelectMany(p => p.Orders).FirstOrDefault(o => o.OrderId == orderId);
            string text = order == null ? "Unknown order" : "Order " + order.OrderId + ": " + order.Amount.ToString(CultureInfo.InvariantCulture) + (order.Paid ? " paid" : " awaiting payment");
            Write("GET /Gateway/Pay " + text);
            Reply(context.Response, 200, "text/html; charset=utf-8", "<!DOCTYPE html><html><body><p>" + WebUtility.HtmlEncode(text) + "</p></body></html>");
        }

        object SaveBankDetails(Player player, JObject body)
        {
            string bankId = (string)body["BankID"];
            var bank = State.Cashier.Banks.FirstOrDefault(b => b["BankID"] == bankId);
            if (bank == null)
                return "Please select a bank";
            string ifsc = ((string)body["IFSCCode"])?.Trim() ?? "";
            if (ifsc.Length != 11)
                return "Please enter a valid IFSC code";
            string number = ((string)body["AccountNumber"])?.Trim();
            if (string.IsNullOrEmpty(number))
                return "Please enter the account number";
            if (player.BankAccounts.Any(a => a.AccountNumber == number && a.IFSCCode == ifsc))
                return "Bank account already exists";
            player.BankAccounts.Add(new SavedBankAccount
            {
                Id = ++State.NextCashierId, BankID = bankId, BankName = bank["BankName"], AccountNumber = number, IFSCCode = ifsc,
                FirstName = (string)body["FirstName"], LastName = (string)body["LastName"], DocumentName = (string)body["DocumentName"],
                HasDocument = !string.IsNullOrEmpty((string)body["Document"])
            });
            Write("SaveBankDetails " + player.UserName + " " + bank["BankName"] + " " + number);
            return "1";
        }

        string WithdrawRefusal(Player player, JObject body)
        {
            if ((string)body["Password"] != player.Password)
                return "Invalid password";
            double amount = Amount(body);
            if (amount <= 0)
                return "Please enter a valid amount";
            if (amount > player.PlayerChip)
                return "Insufficient balance";
            if (!player.BankAccounts.Any(a => a.Id.ToString(CultureInfo.InvariantCulture) == (string)body["BankAccountId"]))
                return "Please select a bank account";
            return null;
        }

        /// <summary>TDS on the winnings withdrawn, the wager charge while the wager is below the deposits.</summary>
        object WithdrawBreakdown(Player player, double amount)
        {
            double totalDeposit = player.Orders.Where(o => o.Paid).Sum(o => o.Amount);
            double totalWithdrawal = player.Withdrawals.Where(w => w.Status != "CANCELLED").Sum(w => w.Amount) + amount;
            double winnings = Math.Min(amount, totalWithdrawal - totalDeposit);
            double tds = winnings > 0 ? Math.Round(TdsRate * winnings, 2) : 0;
            double charge = player.Wager < totalDeposit ? Math.Round(WagerChargeRate * amount, 2) : 0;
            return new
            {
                WithdrawAmount = amount,
                ActualWithdraw = amount - tds - charge,
                WagerCharge = charge,
                AccumWagere = player.Wager,
                ExpectedVIPPoint = player.Wager / 100,
                AccumVIP = player.VIPChips,
                TDSAmount = tds,
                TotalWithdrawal = totalWithdrawal,
                TotalDeposit = totalDeposit
            };
        }

        object WithdrawRequest(Player player, JObject body)
        {
            double amount = Amount(body);
            var request = new WithdrawalRequest
            {
                RequestId = ++State.NextCashierId, TransId = "WD" + State.NextCashierId, Amount = amount,
                BankAccountId = int.Parse((string)body["BankAccountId"], CultureInfo.InvariantCulture), Date = DateTime.UtcNow, Status = "PENDING"
            };
            player.Withdrawals.Add(request);
            player.PlayerChip -= amount;
            Record(player, "WITHDRAW", amount, request.TransId, "Your withdrawal request of " + amount + " is pending.");
            return new { player.PlayerChip, request.RequestId };
        }

        /// <summary>{RequestId, TransactionId, NickName}: refunds a pending request (1), else null.</summary>
        object CancelPendingRequest(JObject body)
        {
            var player = State.FindPlayer((string)body["NickName"]);
            var request = player?.Withdrawals.FirstOrDefault(w => w.RequestId == (int?)body["RequestId"] && w.Status == "PENDING");
            if (request == null)
            {
                Write("CancelPendingRequest " + body["NickName"] + " " + body["RequestId"] + " refused");
                return null;
            }
            request.Status = "CANCELLED";
            player.PlayerChip += request.Amount;
            Record(player, "CANCELLED", request.Amount, request.TransId, "Your withdrawal request of " + request.Amount + " is cancelled.");
            return 1;
        }

        object RedeemVIPPoints(Player player)
        {
            var slab = State.Cashier.RedeemSlabs.Where(s => player.VIPChips >= s.Points).OrderByDescending(s => s.Points).FirstOrDefault();
            if (slab == null)
                return "Not enough VIP points to redeem";
            double credit = player.VIPChips / slab.PointsperRewardCredit;
            player.VIPChips = 0;
            player.PlayerChip += credit;
            Record(player, "REDEEM", credit, "VIP", "Your VIP points are redeemed for " + credit + ".");
            return new { CreditEarn = credit, player.PlayerChip };
        }

        string SaveKyc(Player player, string pan, string aadhaar, string firstName, string lastName)
        {
            pan = pan?.Trim() ?? "";
            aadhaar = aadhaar?.Trim() ?? "";
            if (pan.Length != 10)
                return "Please enter a valid PAN card number";
            if (aadhaar.Length != 12 || !aadhaar.All(char.IsDigit))
                return "Please enter a valid Aadhaar card number";
            if (string.IsNullOrWhiteSpace(firstName) || string.IsNullOrWhiteSpace(lastName))
                return "Please enter your name";
            player.Kyc = new KycDetails { Status = "PENDING", Note = "Your documents are under review.", PAN = pan, Aadhaar = aadhaar, FirstName = firstName.Trim(), LastName = lastName.Trim() };
            player.Messages.Add(new CashierMessage { Subject = "KYC", Message = "Your KYC documents are received.", Date = DateTime.UtcNow });
            Write("SaveKYCDocument " + player.UserName + " PENDING");
            return "1";
        }

        /// <summary>The KYC form (multipart, Basic auth PlayerId:PlayerToken).</summary>
        void UploadKycDocument(HttpListenerContext context)
        {
            object reply;
            var form = ReadMultipart(context.Request);
            lock (State.Lock)
            {
                Player player = null;
                string auth = context.Request.Headers["Authorization"];
                if (auth != null && auth.StartsWith("Basic "))
                {
                    string[] pair = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(':', 2);
                    player = long.TryParse(pair[0], out long id) ? State.FindPlayer(id) : null;
                    if (player != null && (pair.Length < 2 || player.PlayerToken == null || pair[1] != player.PlayerToken))
                        player = null;
                }
                if (player == null)
                {
                    Write("UploadKYCDocument refused: bad auth");
                    reply = new { Success = false, Data = "10" };
                }
                else
                {
                    form.TryGetValue("PANCardNumber", out string pan);
                    form.TryGetValue("AdharCardNumber", out string aadhaar);
                    form.TryGetValue("PlayerFirstName", out string first);
                    form.TryGetValue("PlayerLastName", out string last);
                    string result = form.ContainsKey("AadharCardFrontSide") && form.ContainsKey("AadharCardBackSide")
                        ? SaveKyc(player, pan, aadhaar, first, last) : "Please upload both documents";
                    var status = result == "1" ? new { status = "1", message = "Documents uploaded" } : new { status = "0", message = result };
                    reply = new { Success = true, Data = JsonConvert.SerializeObject(new[] { status }) };
                }
            }
            Reply(context.Response, 200, "application/json; charset=utf-8", JsonConvert.SerializeObject(reply));
        }

        /// <summary>A multipart form's parts by name: text values, or "(n bytes)" for files.</summary>
        static Dictionary<string, string> ReadMultipart(HttpListenerRequest request)
        {
            var parts = new Dictionary<string, string>();
            string type = request.ContentType ?? "";
            int at = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (at < 0)
                return parts;
            string boundary = "--" + type.Substring(at + 9).Trim('"');
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.Latin1))
                body = reader.ReadToEnd();
            foreach (string part in body.Split(boundary))
            {
                int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0)
                    continue;
                string headers = part.Substring(0, split);
                string value = part.Substring(split + 4);
                if (value.EndsWith("\r\n"))
                    value = value.Substring(0, value.Length - 2);
                var name = System.Text.RegularExpressions.Regex.Match(headers, "name=\"?([^\";\r\n]+)\"?");
                if (!name.Success)
                    continue;
                parts[name.Groups[1].Value] = headers.Contains("filename") ? "(" + value.Length + " bytes)" : value;
            }
            return parts;
        }
    }
}
