using Newtonsoft.Json;
using Ms.Lazada.Sdk.Model.Attributes;

namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// 获取订单文档请求
    /// https://open.lazada.com/doc/api.htm?spm=a2o9m.11193535.0.0.571b1be7jz15tq&apiId=704&docId=24501&docType=2#/?cat=183&doc=25153
    /// </summary>
    public class OrderDocumentRequestModel
    {
        /// <summary>
        /// 单据类型
        /// </summary>
        [JsonProperty("doc_type")]
        public DocType DocType { get; set; }

        /// <summary>
        /// 订单行数组
        /// </summary>
        [JsonFormat]
        [JsonProperty("order_item_ids")]
        public long[] OrderItemIds { get; set; }
    }
}
