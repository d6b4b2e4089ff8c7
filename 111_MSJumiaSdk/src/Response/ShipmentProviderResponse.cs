/*
 * Body of a shipment-provider lookup; providers arrive under ShipmentProviders.ShipmentProvider,
 * and ShipmentProvider describes a single provider.
 */
using System.Collections.Generic;

namespace MS.Jumia.Sdk.Response
{
    public class ShipmentProviderResponse
    {
        public ShipmentProviderLine ShipmentProviders { get; set; }
    }

    public class ShipmentProviderLine
    {
        /// <summary>
        /// Typed as object, so the provider data stays a raw JSON token and is not bound to
        /// ShipmentProvider automatically.
        /// </summary>
        public object ShipmentProvider { get; set; }
    }

    public class ShipmentProvider
    {
        public string Name { get; set; }
        public int Default { get; set; }
        public int ApiIntegration { get; set; }
        public int Cod { get; set; }
        public string TrackingCodeValidationRegex { get; set; }
        public string TrackingCodeExample { get; set; }
        public string TrackingUrl { get; set; }
        public List<DeliveryOption> EnabledDeliveryOptions { get; set; }
    }
}
