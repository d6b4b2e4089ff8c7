/*
 * Wraps the package-to-waybill binding request so Json.NET serializes it under the
 * package_declare_shipment_request key.
 */
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    public class PackageDeclareShipmentReq
    {
        /// <summary>
        /// N包裹运单绑定
        /// </summary>
        [JsonProperty("package_declare_shipment_request")]
        public PackageDeclareShipmentRequest Request { get; set; }
    }
}
