/*
 * Lists orders for shipping document creation; each order has its own document type and tracking
 * number.
 */
namespace MS.Shopee.Sdk2.RequestModel.Logistics
{
    using System.Collections.Generic;
    public class CreateShippingDocumentRequest
    {
        public List<ShippingOrderList> order_list { get; set; }
    }

    /// <summary>
    /// Inherits order_sn and package_number from ShippingOrderInfo.
    /// </summary>
    public class ShippingOrderList : MS.Shopee.Sdk2.Model.ShippingOrderInfo
    {
        public string shipping_document_type { get; set; }
        public string tracking_number { get; set; }
    }
}
