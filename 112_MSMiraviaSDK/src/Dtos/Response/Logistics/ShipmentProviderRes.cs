/*
 * Shipment provider query response. The result inherits BaseResult status and adds a provider mode
 * enum plus a list of provider name and code pairs.
 */
using System;

namespace MS.Miravia.SDK.Dtos.Response.Logistics
{
    public class ShipmentProviderRes
    {
        [Newtonsoft.Json.JsonPropertyAttribute("result")]
        public ShipmentProviderResult Result { get; set; }
    }
    public class ShipmentProviderResult : BaseResult
    {
        [Newtonsoft.Json.JsonPropertyAttribute("shipment_provider_mode")]
        public Enum.ShipmentProviderModeEnum ShipmentProviderMode { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("shipment_provider_dtolist")]
        public ShipmentProviderDtolist[] ShipmentProviderDtolist { get; set; }
    }

    public class ShipmentProviderDtolist
    {
        [Newtonsoft.Json.JsonPropertyAttribute("shipment_provider_name")]
        public string ShipmentProviderName { get; set; }
        /// <summary>
        /// This uses the same JSON key, shipment_provider_code, as ShipmentProviderCode on package
        /// list entries.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("shipment_provider_code")]
        public string ShipmentProviderCode { get; set; }
    }
}
