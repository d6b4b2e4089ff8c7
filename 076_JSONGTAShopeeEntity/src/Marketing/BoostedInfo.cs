using System;

namespace JSON.GTA.Shopee.Entity.Marketing {
    /// <summary>
    /// Flat row for a boosted item. It does no validation, and Index and Sort are kept as separate
    /// values.
    /// </summary>
    public class BoostedInfo {
        /// <summary>
        ///     Item Boost Id
        /// </summary>
        public Int32 Id { get; set; }
        /// <summary>
        ///     Item Id
        /// </summary>
        public Int64 ItemId { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public Int32 Index { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public Int32 Sort { get; set; }
        /// <summary>
        /// 第一图
        /// </summary>
        public String ImageUrl { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? EndTime { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? StartTime { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public String ItemName { get; set; }
        /// <summary>
        /// 商品SKU
        /// </summary>
        public String SKU { get; set; }
        /// <summary>
        /// 商品价格
        /// </summary>
        public Double Price { get; set; }

        /// <summary>
        /// 是否第一页
        /// </summary>
        public Boolean IsFirst { get; set; }
    }
}
