/*
 * Adds no members, so it holds exactly the order_sn and package_number of ShippingOrderInfo.
 */
namespace MS.Shopee.Sdk2.RequestModel.Logistics
{
    public class GetShippingDocumentInfoRequest : MS.Shopee.Sdk2.Model.ShippingOrderInfo
    {
    }
}
