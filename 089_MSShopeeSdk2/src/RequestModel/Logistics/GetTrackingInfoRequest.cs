/*
 * Names one order and package, inheriting both fields and adding nothing.
 */
namespace MS.Shopee.Sdk2.RequestModel.Logistics
{
    public class GetTrackingInfoRequest : MS.Shopee.Sdk2.Model.ShippingOrderInfo
    {
    }
}
