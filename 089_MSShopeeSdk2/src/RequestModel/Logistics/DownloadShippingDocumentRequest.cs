/*
 * One document type covers every order in order_list, unlike the per-order type in
 * CreateShippingDocumentRequest.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.Logistics
{
    public class DownloadShippingDocumentRequest
    {
        public string shipping_document_type { get; set; }
        public List<MS.Shopee.Sdk2.Model.ShippingOrderInfo> order_list { get; set; }
    }
}
