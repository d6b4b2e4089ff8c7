using Newtonsoft.Json;
using System;

namespace MS.Shopify.Sdk.Request
{
    /// <summary>
    /// limit is a plain int, so leaving it unset sends 0. The nullable ids and dates mean "no
    /// filter" when null; dates are UTC in the form "2008-12-31 03:00".
    /// </summary>
    public class ProductsListRequest
    {
        /// <summary>
        /// 筛选以，分割的产品ID集合
        /// </summary>
        public string ids { get; set; }
        /// <summary>
        /// 返回数量[1..250] 默认值为：50
        /// </summary>
        public int limit { get; set; }
        /// <summary>
        /// 产品ID
        /// </summary>
        public long? since_id { get; set; }
        /// <summary>
        /// 产品标题
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// 产品品牌
        /// </summary>
        public string vendor { get; set; }
        /// <summary>
        /// 产品的唯一字符串，可用于手动生成指向该产品的 URL
        /// </summary>
        public string handle { get; set; }
        /// <summary>
        /// 产品类型
        /// </summary>
        public string product_type { get; set; }
        /// <summary>
        /// 限制结果为产品成员的可发行集合的 ID
        /// </summary>
        public long? collection_id { get; set; }
        /// <summary>
        /// 在指定日期之后创建的产品--'2008-12-31 03:00'，（分割符 空格，UTC 时间）
        /// </summary>
        public DateTime? created_at_min { get; set; }
        /// <summary>
        /// 在指定日期之前创建的产品--'2008-12-31 03:00'，（分割符 空格，UTC 时间）
        /// </summary>
        public DateTime? created_at_max { get; set; }
        /// <summary>
        /// 在指定日期之后更新的产品--'2008-12-31 03:00'，（分割符 空格，UTC 时间）
        /// </summary>
        public DateTime? updated_at_min { get; set; }
        /// <summary>
        /// 在指定日期之前更新的产品--'2008-12-31 03:00'，（分割符 空格，UTC 时间）
        /// </summary>
        public DateTime? updated_at_max { get; set; }
        /// <summary>
        /// 显示商品已在该日期之后发布的产品--'2008-12-31 03:00'，（分割符 空格，UTC 时间）
        /// </summary>
        public DateTime? published_at_min { get; set; }
        /// <summary>
        /// 显示商品已在该日期之前发布的产品--'2008-12-31 03:00'，（分割符 空格，UTC 时间）
        /// </summary>
        public DateTime? published_at_max { get; set; }
        /// <summary>
        /// 按产品是否发布到商店筛选产品。例如，如果渠道从不发布或停止发布产品，发布状态可以是已发布、未发布或全部
        /// </summary>
        public string published_status { get; set; }
        /// <summary>
        /// 设置字段返回
        /// </summary>
        public string fields { get; set; }

        /// <summary>
        /// 定价汇率字符串
        /// </summary>
        public string presentment_currencies { get; set; }
    }
}
