/*
 * Wraps the shipment creation request so Json.NET writes it under the declare_shipment_request
 * key.
 */
using Newtonsoft.Json;

namespace MS.Miravia.SDK.Dtos.Request.Logistics
{
    public class DeclareShipmentReq
    {
        /// <summary>
        /// 请求对象
        /// </summary>
        [JsonProperty("declare_shipment_request")]
        public DeclareShipmentRequest Request { get; set; }
    }
}
