/*
 * Response to a ship-package call, listing the packages that failed, each with its id, a numeric
 * fail code and a reason text.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Fulfillment
{
    /// <summary>
    /// ShipPackageResponse
    /// </summary>
    public class ShipPackageResponse
    {
        /// <summary>
        /// A missing key leaves the array null, so check it before iterating.
        /// </summary>
        [JsonProperty("fail_packages")]
        public FailPackage[] FailPackages { get; set; }

    }

    /// <summary>
    /// FailPackage
    /// </summary>
    public class FailPackage
    {
        [JsonProperty("package_id")]
        public string PackageId { get; set; }
        [JsonProperty("fail_code")]
        public int FailCode { get; set; }
        [JsonProperty("fail_reason")]
        public string FailReason { get; set; }
    }
}
