/*
 * Recreate-package reply that reuses the shipment reply's OrderFulfillShipmenPackage entries for
 * each package.
 */
using Newtonsoft.Json;
using Ms.Lazada.Sdk.Model.Request.OrderFulfilment;

namespace Ms.Lazada.Sdk.Model.Response.OrderFulfilment
{
    public class RecreatePackageRes
    {
        [JsonProperty("packages")]
        public OrderFulfillShipmenPackage[] Packages { get; set; }
    }
}
