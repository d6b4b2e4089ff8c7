/*
 * Query options for listing collects: page size, a since_id cursor and the fields to return.
 */
using Newtonsoft.Json;

namespace MS.Shopify.Sdk.Request
{
    public class CollectsRequest
    {
        /// <summary>
        /// 返回数量[1..250] 默认值为：50
        /// </summary>
        public int limit { get; set; }
        public string since_id { get; set; }
        /// <summary>
        /// 设置字段返回（collection_id、product_id）
        /// </summary>
        public string fields { get; set; }
    }
}
