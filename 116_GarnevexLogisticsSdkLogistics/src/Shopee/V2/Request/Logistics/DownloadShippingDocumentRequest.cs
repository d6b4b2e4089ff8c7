/*
 * Request body naming a single document type for its whole order list, rather than one type per
 * order.
 */
using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Model;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Request.Logistics
{
    /// <summary>
    /// 下载物流面单Request
    /// </summary>
    public class DownloadShippingDocumentRequest
    {
        public string shipping_document_type { get; set; }

        public List<ShippingOrderInfo> order_list { get; set; }
    }
}
