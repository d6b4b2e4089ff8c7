/*
 * Lists orders to check document results for; the nested Order adds a per-order document type to
 * the order and package numbers.
 */
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Model;
using System.Collections.Generic;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Request.Logistics
{
    public class GetShippingDocumentResultRequest
    {
        public class Order: ShippingOrderInfo
        {
            public string shipping_document_type { get; set; }
        }
        public List<Order> order_list { get; set; }
    }
}
