/*
 * Wraps the package status request so Json.NET places it under the package_confirm_request key.
 */
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    public class PackageConfirmReq
    {
        /// <summary>
        /// 操作包裹物流状态API
        /// </summary>
        [JsonProperty("package_confirm_request")]
        public PackageConfirmRequest Request { get; set; }
    }
}
