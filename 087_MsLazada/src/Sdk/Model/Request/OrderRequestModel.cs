using Newtonsoft.Json;
using Ms.Lazada.Sdk.Model.Attributes;
using System;

namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// Filters for listing orders. The four dates carry DateFormat and stay null when unused.
    /// Offset and Limit are plain ints and default to 0. For example, Offset 200 with Limit 100
    /// skips 200 orders and asks for the third page of 100.
    /// </summary>
    public class OrderRequestModel{

        /// <summary>
        /// 创建时间至少15分钟前
        /// </summary>
        [DateFormat]
        [JsonProperty("created_before")]
        public DateTime? CreatedBefore {get;set;}

        /// <summary>
        /// 订单状态 https://open.lazada.com/doc/api.htm?spm=a2o9m.11193535.0.0.571b1be7jz15tq&apiId=704&docId=24488&docType=2#/?cat=183&doc=25284
        /// </summary>
        [JsonProperty("status")]
        public Status? Status { get;set;}

        /// <summary>
        /// 创建时间 ISO8601（yyyy-MM-ddTHH:mm:ss+0800）
        /// </summary>
        [DateFormat]
        [JsonProperty("created_after")]
        public DateTime? CreatedAfter { get;set;}

        /// <summary>
        /// 排序字段 有效值 'updated_at'、 'created_at'
        /// </summary>
        [JsonProperty("sort_by")]
        public SortBy? SortBy {get;set;}

        /// <summary>
        /// 更新时间至少15分钟前
        /// </summary>
        [DateFormat]
        [JsonProperty("update_before")]
        public DateTime? UpdateBefore { get;set;}

        /// <summary>
        /// 更新时间 ISO8601（yyyy-MM-ddTHH:mm:ss+0800）
        /// </summary>
        [DateFormat]
        [JsonProperty("update_after")]
        public DateTime? UpdateAfter { get;set;}

        /// <summary>
        /// 排序方向 有效值 ASC,DESC
        /// </summary>
        [JsonProperty("sort_direction")]
        public SortDirection? SortDirection {get;set;}

        /// <summary>
        /// 查询开始位置
        /// </summary>
        [JsonProperty("offset")]
        public int Offset { get;set;}
       
        /// <summary>
        /// 查询条数（最大100条）
        /// </summary>
        [JsonProperty("limit")]
        public int Limit { get;set;}
    };
}
