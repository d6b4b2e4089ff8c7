/*
 * Holds the orders as a ShippingOrderInfo array rather than a list.
 */
namespace MS.Shopee.Sdk2.RequestModel.Logistics
{
    public class GetShippingDocumentParameterRequest
    {
        public MS.Shopee.Sdk2.Model.ShippingOrderInfo[] order_list { get; set; }
    }
}
