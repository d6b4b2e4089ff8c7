using Ms.Lazada.Sdk.Model.Request.OrderFulfilment;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ms.Lazada.Sdk.Model.Request.OrderFulfilment
{
    /// <summary>
    /// 获取包裹文档
    /// </summary>
    public class OrderPackageDocumentReq
    {
        /// <summary>
        /// 获取包裹文档
        /// </summary>
        [JsonProperty("getDocumentReq")]
        public OrderDocumentReq GetDocumentReq{ get; set; }
    }

    /// <summary>
    /// 获取文档
    /// </summary>
    public class OrderDocumentReq
    {
        /// <summary>
        /// 单据类型
        /// </summary>
        [JsonProperty("doc_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public DocTypeEnum DocType { get; set; }

        /// <summary>
        /// 包裹列表
        /// </summary>
        [JsonProperty("packages")]
        public OrderFulfillPackages[] Packages { get; set; }

        /// <summary>
        /// 是否需要商品列表
        /// </summary>
        [JsonProperty("print_item_list")]
        public bool PrintItemList { get; set; }
    }
}
