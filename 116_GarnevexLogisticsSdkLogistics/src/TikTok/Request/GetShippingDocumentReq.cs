/*
 * Request body for fetching a TikTok order's shipping document. Newtonsoft.Json maps each property
 * to its snake_case key, and the two enum properties carry the document type and the document
 * size.
 */
using Newtonsoft.Json;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Request
{
    public class GetShippingDocumentReq
    {
        /// <summary>
        /// 订单号
        /// </summary>
        [JsonProperty("order_id")]
        public string OrderId { get; set; }

        /// <summary>
        /// 运单文件类型
        /// </summary>
        [JsonProperty("document_type")]
        public ShipDocumentTypeEnum DocumentType { get; set; }

        /// <summary>
        /// 运单文件尺寸
        /// </summary>
        [JsonProperty("document_size")]
        public DocumentSizeEnum DocumentSize { get; set; }
    }
}
