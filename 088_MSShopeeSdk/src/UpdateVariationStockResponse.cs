using System;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 更新产品变体库存
    /// </summary>
    public class UpdateVariationStockResponse : Model.ErrorBase
    {
        /// <summary>
        /// Product that owns the variation whose stock changed.
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 无任何异常返回0. 否则返回：未授权的访问、非法的请求/访问、参数缺失、无效的常数、错误内部
        /// </summary>
        public long VariationId { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime ModifiedTime { get; set; }
        /// <summary>
        /// 更新后的库存
        /// </summary>
        public int Stock { get; set; }
    }
}
