using Ms.Lazada.Sdk.Model.Attributes;
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// 更新逆向订单退款
    /// </summary>
    public class ReverseOrderReturnUpdateReq
    {
        /// <summary>
        /// 操作
        /// 取值范围：
        ///REASON_LIST：原因列表
        ///AGREE：同意
        ///AGREE_REFUND：同意退款
        ///DISAGREE：不同意
        ///DISAGREE_REFUND：不同意退款
        /// </summary>
        [JsonProperty("action")]
        public ActionEnum Action { get; set; }
        /// <summary>
        /// 逆向订单ID
        /// </summary>
        [JsonProperty("reverse_order_id")]
        public long ReverseOrderId { get; set; }
        /// <summary>
        /// 逆向订单行ID列表
        /// </summary>
        [JsonProperty("reverse_order_item_ids")]
        public long[] ReverseOrderItemIds { get; set; }

        /// <summary>
        /// Reason id for the chosen Action. It is long? rather than long, so an unset reason stays
        /// null instead of becoming 0. ReverseOrderId above has no null option and defaults to 0.
        /// </summary>
        [JsonProperty("reason_id")]
        public long? ReasonId { get; set; }
        /// <summary>
        /// 评论
        /// </summary>
        [JsonProperty("comment")]
        public string Comment { get; set; }
        /// <summary>
        /// 图片信息
        /// </summary>
        [JsonProperty("image_info")]
        public ImageInfo[] ImageInfo { get; set; }
    }

    /// <summary>
    /// 图片信息
    /// </summary>
    public class ImageInfo
    {
        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// URL 地址
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
