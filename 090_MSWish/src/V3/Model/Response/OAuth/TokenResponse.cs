/*
 * Tokens and the merchant id returned by OAuth calls, mapped from snake_case keys.
 */
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Response.OAuth
{
    public class TokenResponse
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        /// <summary>
        /// The expiry is kept as a string and is not parsed into a date.
        /// </summary>
        [JsonProperty("expiry_time")]
        public string ExpiryTime { get; set; }

        [JsonProperty("merchant_id")]
        public string MerchantId { get; set; }
    }
}
