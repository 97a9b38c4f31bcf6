/*
 * Sends every server request as a JSON POST through one shared HttpClient and returns the body
 * text. Every failure (serialization, network, a non-success status, reading the body) is logged
 * with ModCommon.TraceLog and becomes null, so callers test the result for null instead of
 * catching exceptions.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RalriBex.UtilityClasses;

namespace RalriBex.WebCall
{
    /// <summary>The game server's web API.</summary>
    public static class WebServiceCall
    {
        /// <summary>
        /// One client is reused for all calls and is never disposed.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        /// <summary>Posts the filter as JSON to {BaseURL}/api/{apiName} and returns the answer's text, or null on failure.</summary>
        public static async Task<string> GetDataFromAPI(string apiName, object filter)
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(filter), Encoding.UTF8, "application/json");
                // The address is built by plain concatenation; for example, apiName
                // "ChangePassword" posts to BaseURL + "/api/ChangePassword".
                using (HttpResponseMessage response = await client.PostAsync(ModCommon.BaseURL + "/api/" + apiName, content))
                {
                    // A non-2xx answer has its body thrown away; only the numeric status and the
                    // reason phrase are logged.
                    if (!response.IsSuccessStatusCode)
                    {
                        ModCommon.TraceLog("Error WebServiceCall-GetDataFromAPI " + apiName + " " + (int)response.StatusCode + " " + response.ReasonPhrase);
                        return null;
                    }
                    return await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WebServiceCall-GetDataFromAPI " + apiName + " " + ex.Message);
                return null;
            }
        }
    }
}
