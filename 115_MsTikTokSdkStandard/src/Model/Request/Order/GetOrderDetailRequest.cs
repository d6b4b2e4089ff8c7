/*
 * Request body listing the order ids to fetch under order_id_list.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.Order
{
    public class GetOrderDetailRequest
    {
        [JsonProperty("order_id_list")]
        public string[] OrderIdList { get; set; }
    }
}
