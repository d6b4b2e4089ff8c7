/*
 * Shape of the ship-package reply: packages that could not be shipped, each with its id, numeric
 * failure code and reason text.
 */
using Newtonsoft.Json;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Response
{
    /// <summary>
    /// Only failures are listed; the reply carries no per-package success entries.
    /// </summary>
    public class ShipPackageResponse
    {
        /// <summary>
        /// 失败包裹信息
        /// </summary>
        [JsonProperty("fail_packages")]
        public FailPackage[] FailPackages { get; set; }
    }

    /// <summary>
    /// 失败包裹信息
    /// </summary>
    public class FailPackage
    {
        /// 包裹号
        [JsonProperty("package_id")]
        public string PackageId { get; set; }
        /// 失败原因码
        [JsonProperty("fail_code")]
        public int FailCode { get; set; }
        /// 失败原因
        [JsonProperty("fail_reason")]
        public string FailReason { get; set; }
    }
}
