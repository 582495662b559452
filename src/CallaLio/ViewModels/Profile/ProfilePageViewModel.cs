using System;
using System.Threading.Tasks;
using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.WebCall;
using Newtonsoft.Json;

namespace CallaLio.ViewModels.Profile
{
    /// <summary>The player's avatar: a default one chosen by name, or an uploaded photo.</summary>
    public class ProfilePageViewModel : ChangePropertyClass
    {
        public string AvatarName { get; set; }

        public byte[] ImageArray { get; set; }

        /// <summary>Saves AvatarName as the player's picture; on "1" the player shows it.</summary>
        public async Task SavePlayerAvatar()
        {
            try
            {
                var json = await WebServiceCall.GetDataFromAPI("SavePlayerAvatar", new { UserId = App.objMainUserViewModel.UserId, AvatarName });
                if (Convert.ToString(JsonConvert.DeserializeObject(json)) == "1")
                    App.objMainUserViewModel.ProfileImageSource = AvatarName;
                else
                    CustomToast.ShortMessage("Failed to save avatar.");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-SavePlayerAvatar " + ex.Message);
            }
        }

        /// <summary>Uploads ImageArray as the player's picture.</summary>
        public async Task UploadProfileImage()
        {
            try
            {
                var json = await WebServiceCall.GetDataFromAPI("UploadProfileImage", new { UserId = App.objMainUserViewModel.UserId, ProfileImage = Convert.ToBase64String(ImageArray ?? new byte[0]) });
                if (Convert.ToString(JsonConvert.DeserializeObject(json)) != "1")
                    CustomToast.ShortMessage("Failed to upload image.");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePageViewModel-UploadProfileImage " + ex.Message);
            }
        }
    }
}
