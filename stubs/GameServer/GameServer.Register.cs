// The stand-in for the game's server (not a product): registration, referral check, OTPs,
// password reset and e-mail binding. What the real server sends by SMS or e-mail (an OTP, a
// reset link) is printed to the log and kept in state for the tests.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>A code sent to an address (e-mail or mobile), and whether it was used.</summary>
    public class SentCode
    {
        public string Code { get; set; }
        public bool Used { get; set; }
    }

    public partial class ServerState
    {
        /// <summary>Promo codes that RegisterPlayer accepts (register.json).</summary>
        public List<string> PromoCodes { get; } = JObject.Parse(ReadSeedFile("register.json"))["PromoCodes"].ToObject<List<string>>();
        /// <summary>The last code sent to each address: a lower-case e-mail or the digits of a mobile.</summary>
        public Dictionary<string, SentCode> SentCodes { get; } = new Dictionary<string, SentCode>();
        /// <summary>The last reset link sent to each player, by lower-case user name.</summary>
        public Dictionary<string, string> ResetLinks { get; } = new Dictionary<string, string>();

        public static string EmailKey(string email) => (email ?? "").Trim().ToLowerInvariant();
        public static string MobileKey(string mobile) => new string((mobile ?? "").Where(char.IsDigit).ToArray());

        public Player FindPlayerByEmail(string email) =>
            string.IsNullOrWhiteSpace(email) ? null : Players.FirstOrDefault(p => EmailKey(p.Email) == EmailKey(email));

        public Player FindPlayerByMobile(string mobile) =>
            MobileKey(mobile) == "" ? null : Players.FirstOrDefault(p => MobileKey(p.Mobile) == MobileKey(mobile));

        /// <summary>The code last sent to this address, or null.</summary>
        public string CodeFor(string key) => SentCodes.TryGetValue(key, out var sent) ? sent.Code : null;
    }

    public partial class GameServer
    {
        readonly Random codes = new Random();

        void RegisterRegisterHandlers()
        {
            Handlers["RegisterPlayer"] = RegisterPlayer;
            Handlers["RegisterPlayerIPhone"] = RegisterPlayerIPhone;
            Handlers["VerifyReferCode"] = body => State.FindPlayer((string)body["UserRefreId"]) != null ? 1 : 0;
            Handlers["SendRegisterEmailOTP"] = body => SendSignUpCode(body, "e-mail", ServerState.EmailKey((string)body["UserEmailId"]), State.FindPlayerByEmail((string)body["UserEmailId"]));
            Handlers["GenerateOTPCall"] = body => SendSignUpCode(body, "SMS", ServerState.MobileKey((string)body["UserMobileNumber"]), State.FindPlayerByMobile((string)body["UserMobileNumber"]));
            Handlers["VerifyRegisterEmailOTP"] = body => Matches(ServerState.EmailKey((string)body["UserEmailId"]), body) ? 1 : 0;
            Handlers["VerifyRegisterMobileOTP"] = body => Matches(ServerState.MobileKey((string)body["UserMobileNumber"]), body) ? 1 : 0;
            Handlers["GetForgotPassword"] = GetForgotPassword;
            Handlers["ForgetPasswordOTP"] = ForgetPasswordOTP;
            Handlers["PasswordForget"] = PasswordForget;
            Handlers["VerificationCodeCheck"] = VerificationCodeCheck;
            Handlers["SendEmailBindOTP"] = SendEmailBindOTP;
            Handlers["EmailVerifyAndBind"] = EmailVerifyAndBind;
        }

        /// <summary>Keeps a new six-digit code for the address and logs it as sent.</summary>
        string SendCode(string how, string key)
        {
            string code = codes.Next(100000, 1000000).ToString();
            State.SentCodes[key] = new SentCode { Code = code };
            Write(how + " to " + key + ": OTP " + code);
            return code;
        }

        bool Matches(string key, JObject body) =>
            State.SentCodes.TryGetValue(key, out var sent) && sent.Code == ((string)body["UserOTP"])?.Trim();

        /// <summary>PlayerDetails → 1 name taken, 3 e-mail taken, 4 mobile taken, 5 unknown promo
        /// code; else the player is added (so PlayerLogin accepts them) and the reply is 2.</summary>
        object RegisterPlayer(JObject body)
        {
            string userName = (string)body["UserName"], email = (string)body["UserEmailId"], mobile = (string)body["UserMobileNumber"];
            string promo = (string)body["PromoCode"];
            int reply = State.FindPlayer(userName) != null ? 1
                : State.FindPlayerByEmail(email) != null ? 3
                : State.FindPlayerByMobile(mobile) != null ? 4
                : !string.IsNullOrWhiteSpace(promo) && !State.PromoCodes.Contains(promo.Trim(), StringComparer.OrdinalIgnoreCase) ? 5
                : 2;
            if (reply == 2)
                AddPlayer(userName, (string)body["UserPassword"], email, mobile, (string)body["FirstName"], (string)body["LastName"]);
            Write("RegisterPlayer " + userName + " " + reply);
            return reply;
        }

        /// <summary>The short sign-up: 1 name taken, else added and 2.</summary>
        object RegisterPlayerIPhone(JObject body)
        {
            string userName = (string)body["UserName"];
            if (State.FindPlayer(userName) != null)
                return 1;
            AddPlayer(userName, (string)body["UserPassword"], null, null, null, null);
            Write("RegisterPlayerIPhone " + userName + " 2");
            return 2;
        }

        void AddPlayer(string userName, string password, string email, string mobile, string firstName, string lastName)
        {
            State.Players.Add(new Player
            {
                UserId = State.NextUserId(),
                UserName = userName,
                Password = password,
                Email = email,
                Mobile = mobile,
                FirstName = firstName,
                LastName = lastName,
                PlayerPlayChip = ServerState.PlayMoneyRefill,
            });
        }

        /// <summary>A sign-up OTP: 2 user name taken, 3 address taken, else a code is kept and 1.</summary>
        object SendSignUpCode(JObject body, string how, string key, Player holder)
        {
            if (State.FindPlayer((string)body["UserName"]) != null)
                return 2;
            if (holder != null)
                return 3;
            SendCode(how, key);
            return 1;
        }

        /// <summary>{UserName} → "EXIST" with a reset link sent to the player's e-mail, else "NOTEXIST".</summary>
        object GetForgotPassword(JObject body)
        {
            var player = State.FindPlayer(((string)body["UserName"])?.Trim());
            if (player == null)
                return "NOTEXIST";
            string link = BaseUrl + "/resetpassword.asp?user=" + Uri.EscapeDataString(player.UserName) + "&token=" + Guid.NewGuid().ToString("N");
            State.ResetLinks[player.UserName.ToLowerInvariant()] = link;
            Write("e-mail to " + player.Email + ": reset link " + link);
            return "EXIST";
        }

        /// <summary>{UserMobileNumber} → 1 with a code kept for a known mobile, else 2.</summary>
        object ForgetPasswordOTP(JObject body)
        {
            var player = State.FindPlayerByMobile((string)body["UserMobileNumber"]);
            if (player == null)
                return 2;
            SendCode("SMS", ServerState.MobileKey(player.Mobile));
            return 1;
        }

        /// <summary>{Email, Type, IsSendMail} → a verification code kept for a player's e-mail. The reply
        /// is 1 either way, so it does not tell whether the e-mail is registered.</summary>
        object PasswordForget(JObject body)
        {
            var player = State.FindPlayerByEmail((string)body["Email"]);
            if (player != null && (bool?)body["IsSendMail"] != false)
                SendCode("e-mail", ServerState.EmailKey(player.Email));
            return 1;
        }

        /// <summary>{EmailId, VerficationCode} → ValidVerificationCode: MainActive "Y" for the unused
        /// code last sent (which is then used); else "N" with UseActive or ValidActive "N".</summary>
        object VerificationCodeCheck(JObject body)
        {
            State.SentCodes.TryGetValue(ServerState.EmailKey((string)body["EmailId"]), out var sent);
            bool valid = sent != null && sent.Code == ((string)body["VerficationCode"])?.Trim();
            bool unused = valid && !sent.Used;
            if (unused)
                sent.Used = true;
            return new { MainActive = unused ? "Y" : "N", ExpActive = "Y", UseActive = valid && !unused ? "N" : "Y", ValidActive = valid ? "Y" : "N" };
        }

        /// <summary>{UserEmailId, UserId} → 3 when another player holds the e-mail, else a code is kept and 1.</summary>
        object SendEmailBindOTP(JObject body)
        {
            var holder = State.FindPlayerByEmail((string)body["UserEmailId"]);
            if (holder != null && holder.UserId != (long)body["UserId"])
                return 3;
            SendCode("e-mail", ServerState.EmailKey((string)body["UserEmailId"]));
            return 1;
        }

        /// <summary>{UserEmailId, UserOTP, UserId} → on a match the player's e-mail is set and verified, 1; else 2.</summary>
        object EmailVerifyAndBind(JObject body)
        {
            var player = State.FindPlayer((long)body["UserId"]);
            string email = (string)body["UserEmailId"];
            if (player == null || !Matches(ServerState.EmailKey(email), body))
                return 2;
            player.Email = email.Trim();
            player.IsEmailVerified = true;
            Write("EmailVerifyAndBind " + player.UserName + " " + player.Email);
            return 1;
        }
    }
}
