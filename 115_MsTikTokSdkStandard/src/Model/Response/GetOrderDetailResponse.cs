using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response
{
    /// <summary>
    /// 订单详情
    /// </summary>
    public class GetOrderDetailResponse
    {
        /// <summary>
        /// 订单详情
        /// </summary>
        [JsonProperty("order_list")]
        public OrderDetailInfo[] OrderList { get; set; }
    }
}
