/*
 * Request body whose order_list entries each add a document type and tracking number to the
 * inherited order and package numbers.
 */
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Model;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Request.Logistics
{
    public class CreateShippingDocumentRequest
    {
        public List<ShippingOrderList> order_list { get; set; }
    }

    public class ShippingOrderList: ShippingOrderInfo
    {
        public string shipping_document_type { get; set; }

        public string tracking_number { get; set; }
    }
}
