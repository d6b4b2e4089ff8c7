using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.Logistics
{
    /// <summary>
    /// GetShippingDocumentReq
    /// 电子面单
    /// </summary>
    public class GetShippingDocumentReq
    {
        /// <summary>
        /// 订单id
        /// </summary>
        [JsonProperty("order_id")]
        public string OrderId { get; set; }
        /// <summary>
        /// 文档类型
        /// </summary>
        [JsonProperty("document_type")]
        public ShipDocumentTypeEnum DocumentType { get; set; }
        /// <summary>
        /// 面单大小
        /// </summary>
        [JsonProperty("document_size")]
        public DocumentSizeEnum DocumentSize { get; set; }

    }
}
