/*
 * Wraps a ready-to-ship call as readyToShipReq holding a packages array, each entry giving one
 * package_id as a string. OrderFulfillPackages is also used by OrderPackageDocumentReq and
 * RecreatePackageReq, so changing it alters those bodies as well.
 */
using Ms.Lazada.Sdk.Model.Request.OrderFulfilment;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ms.Lazada.Sdk.Model.Request.OrderFulfilment
{
    public class OrderFulfillShipmentReq
    {
        /// <summary>
        /// 可以发货
        /// </summary>
        [JsonProperty("readyToShipReq")]
        public OrderFulfillReadyToShipReq ReadyToShipReq { get; set; }
    }

    /// <summary>
    /// 可以发货
    /// </summary>
    public class OrderFulfillReadyToShipReq
    {
        /// <summary>
        /// 包裹列表
        /// </summary>
        [JsonProperty("packages")]
        public OrderFulfillPackages[] Packages { get; set; }
    }

    /// <summary>
    /// 包裹
    /// </summary>
    public class OrderFulfillPackages
    {
        /// <summary>
        /// 包裹编号
        /// </summary>
        [JsonProperty("package_id")]
        public string PackageId { get; set; }
    }
}
