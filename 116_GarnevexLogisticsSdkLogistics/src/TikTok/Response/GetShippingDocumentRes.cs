using Newtonsoft.Json;

namespace Garnevex.Logistics.Sdk.Logistics.TikTok.Response
{
    /// <summary>
    /// 获取运输相关文档
    /// </summary>
    class GetShippingDocumentRes 
    {
        /// <summary>
        /// 面单链接，链接在失效时间（format:ISO 8601 datetime,例如：2023-08-02T09:05:00.000Z）后 失效。 URL 一段时间内有效，为了保证区域数据安全，请妥善保存打印面单
        /// </summary>
        [JsonProperty("doc_url")]
        public string DocUrl { get; set; }
    }
}
