/*
 * Maps a shipment reply as a list of packages, each with a message, error code, package id and
 * retry flag. RecreatePackageRes reuses the same package type, so a change here reaches both
 * replies.
 */
using Newtonsoft.Json;
using Ms.Lazada.Sdk.Model.Request.OrderFulfilment;

namespace Ms.Lazada.Sdk.Model.Response.OrderFulfilment
{
    public class OrderFulfillShipmentRes
    {
        [JsonProperty("packages")]
        public OrderFulfillShipmenPackage[] Packages { get; set; }
    }

    public class OrderFulfillShipmenPackage
    {
        [JsonProperty("msg")]
        public string Msg { get; set; }
        [JsonProperty("item_err_code")]
        public string ItemErrCode { get; set; }
        [JsonProperty("package_id")]
        public string PackageId { get; set; }
        [JsonProperty("retry")]
        public bool Retry { get; set; }
    }
}
