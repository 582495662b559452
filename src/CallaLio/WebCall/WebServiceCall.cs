using CallaLio.UtilityClasses;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace CallaLio.WebCall
{
    /// <summary>
    /// Calls a method of the game server's web API: the request goes as JSON to
    /// BaseURL/api/{method}, and the reply's text comes back.
    /// </summary>
    public static class WebServiceCall
    {
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(Models.Settings.serverTimeOut) };

        public static async Task<string> GetDataFromAPI(string methodName, object request)
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var response = await Client.PostAsync(ModCommon.BaseURL + "/api/" + methodName, content);
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WebServiceCall-GetDataFromAPI " + methodName + " " + ex.Message);
                return null;
            }
        }
    }
}
