/*
 * Tracking request carrying only the inherited order and package numbers.
 */
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Model;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Request.Logistics
{
    public class GetTrackingInfoRequest:ShippingOrderInfo
    {
    }

}
