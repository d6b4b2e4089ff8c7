using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.Order
{
    /// <summary>
    /// Order list query; Cursor carries the paging position, and every nullable field left null
    /// keeps its filter unset.
    /// </summary>
    public class GetOrderListRequest
    {
        /// <summary>
        /// 起始创建时间
        /// </summary>
        [JsonProperty("start_time")]
        public long? StartTime { get; set; }

        /// <summary>
        /// 结束创建时间
        /// </summary>
        [JsonProperty("end_time")]
        public long? EndTime { get; set; }

        /// <summary>
        /// 订单的状态
        /// </summary>
        [JsonProperty("order_status")]
        public OrderStatusEnum? OrderStatus { get; set; }

        /// <summary>
        /// 每页数量
        /// </summary>
        [JsonProperty("page_size")]
        public int PageSize { get; set; }

        /// <summary>
        /// 排序方式
        /// </summary>
        [JsonProperty("sort_by")]
        public string SortBy { get; set; }

        /// <summary>
        /// 分页
        /// </summary>
        [JsonProperty("cursor")]
        public string Cursor { get; set; }

        /// <summary>
        /// create_time_from
        /// </summary>
        [JsonProperty("create_time_from")]
        public long? CreateTimeFrom { get; set; }

        /// <summary>
        /// create_time_to
        /// </summary>
        [JsonProperty("create_time_to")]
        public long? CreateTimeTo { get; set; }

        /// <summary>
        /// update_time_from
        /// </summary>
        [JsonProperty("update_time_from")]
        public long? UpdateTimeFrom { get; set; }

        /// <summary>
        /// update_time_to
        /// </summary>
        [JsonProperty("update_time_to")]
        public long? UpdateTimeTo { get; set; }

        /// <summary>
        /// Asc 升序 Desc 降序
        /// </summary>
        [JsonProperty("sort_type")]
        public SortDirectionEnum? SortType { get; set; }
    }
}
