/*
 * Asks for document results per order; the nested Order adds a document type to
 * ShippingOrderInfo's order and package numbers.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.Logistics
{
    public class GetShippingDocumentResultRequest
    {
        public List<Order> order_list { get; set; }

        public class Order : MS.Shopee.Sdk2.Model.ShippingOrderInfo
        {
            public string shipping_document_type { get; set; }
        }
    }
}
