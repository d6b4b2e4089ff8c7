/*
 * Base shapes for bigbag replies: one with camelCase success, errorCode and errorMsg, a variant
 * adding untyped data, and a separate class with snake_case success, response_code and
 * response_message.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class LazadaBigbagBaseResponse
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }
        [JsonProperty("errorMsg")]
        public string ErrorMsg { get; set; }
    }

    public class LzdBigBagCommonResponse : LazadaBigbagBaseResponse
    {
        [JsonProperty("data")]
        public object Data { get; set; }
    }

    /// <summary>
    /// Not derived from the camelCase base, so code typed against one cannot take the other.
    /// </summary>
    public class LzdBigBagDatResponse
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
        [JsonProperty("response_code")]
        public string ResponseCode { get; set; }
        [JsonProperty("response_message")]
        public string ResponseMessage { get; set; }
    }
}
