/*
 * Wraps the pick-and-pack request so Json.NET serializes it under the pack_request key.
 */
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    public class LogisticsPackageReq
    {
        /// <summary>
        /// 请求类
        /// </summary>
        [JsonProperty("pack_request")]
        public LogisticsPackageRequest Request { get; set; }
    }
}
