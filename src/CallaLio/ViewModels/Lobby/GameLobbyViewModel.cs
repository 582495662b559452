/*
 * Holds the lobby's busy flag and the reward-details call. The reward request carries the main
 * user's skin id, user id, and e-mail as the nickname.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace CallaLio.ViewModels.Lobby
{
    /// <summary>
    /// The lobbies' view model: the game lists and the choices that filter them.
    /// </summary>
    public partial class GameLobbyViewModel : ChangePropertyClass
    {
        bool _IsBusy;
        public bool IsBusy
        {
            get => _IsBusy;
            set => SetProperty(ref _IsBusy, value);
        }

        /// <summary>
        /// The request is built anew on each call, so it reflects the main user's values at that
        /// moment; NickName takes UserEmail.
        /// </summary>
        SkinRequest PlayerRequest()
        {
            return new SkinRequest { SkinId = App.objMainUserViewModel.SkinID, UserId = App.objMainUserViewModel.UserId, NickName = App.objMainUserViewModel.UserEmail };
        }

        public async Task<RewardDetails> GetRewardDetails()
        {
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("GetRewardDetails", PlayerRequest());
                // Returns null when the reply deserializes to nothing, and also after any
                // exception, which is only logged. IsBusy is not changed here.
                return JsonConvert.DeserializeObject<RewardDetails>(result);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-GetRewardDetails " + ex.Message);
                return null;
            }
        }
    }
}
