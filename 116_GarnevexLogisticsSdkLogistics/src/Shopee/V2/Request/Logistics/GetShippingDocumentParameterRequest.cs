/*
 * Wraps an array of order and package number pairs as the order_list request field.
 */
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Model;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Request.Logistics
{
    /// <summary>
    /// B.1.1.22.2
    /// </summary>
    public class GetShippingDocumentParameterRequest
    {
        public ShippingOrderInfo[] order_list { get; set; }
    }
}
