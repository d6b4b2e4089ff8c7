using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Model;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Request.Logistics
{
    /// <summary>
    /// B.1.1.10.2
    /// </summary>
    public class GetTrackingNumberRequest:ShippingOrderInfo
    {
        /// <summary>
        /// ["recipient_address"]
        /// </summary>
        public string[] response_optional_fields { get; set; }
    }
}
