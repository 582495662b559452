using CallaLio.UtilityClasses;

namespace CallaLio.ApiList
{
    /// <summary>Addresses of the game server that are not web API methods.</summary>
    public static class Url
    {
        /// <summary>The KYC documents' multipart form.</summary>
        public static string _kycDocument => ModCommon.BaseURL + "/api/UploadKYCDocument";
    }
}
