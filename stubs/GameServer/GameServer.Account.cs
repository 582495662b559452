// The stand-in for the game's server (not a product): web API methods about the player's account.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class GameServer
    {
        void RegisterAccountHandlers()
        {
            Handlers["PlayerLogin"] = PlayerLogin;
        }

        /// <summary>{SkinId, UserName, UserPassword, Source, IP} → the player and the lobby address,
        /// or {Status: "Invalid username or password"}.</summary>
        object PlayerLogin(JObject request)
        {
            string userName = (string)request["UserName"];
            var player = State.FindPlayer(userName);
            if (player == null || player.Password != (string)request["UserPassword"])
            {
                Write("PlayerLogin " + userName + " refused");
                return new { Status = "Invalid username or password" };
            }
            Write("PlayerLogin " + player.UserName + " ok");
            return new
            {
                Status = "1",
                player.UserId,
                UserEmail = player.UserName, // the app shows it as the nickname
                player.PlayerChip,
                player.PlayerPlayChip,
                player.VIPChips,
                player.IsEmailVerified,
                player.IsPlayMoneyUser,
                LobbyIP = Host,
                LobbyPort,
                IS_LEVEL_HIGHER_FROM_REQUIRED = Lobby.LevelHigherFromRequired.Contains(player.UserName),
            };
        }
    }
}
