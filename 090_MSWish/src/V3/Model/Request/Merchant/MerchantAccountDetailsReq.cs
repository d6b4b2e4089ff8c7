/*
 * Three string fields, each mapped by its JsonProperty attribute to a snake_case key.
 */
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Merchant
{
    /// <summary>
    /// Account details as GetMerchantAccountDetails returns them.
    /// </summary>
    public class MerchantAccountDetailsReq
    {
        /// <summary>
        /// The id is kept as text, not as a number.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("display_name")]
        public string DisplayName { get; set; }
    }
}
