using System;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 单个产品变体价格更新
    /// </summary>
    public class UpdateVariationPriceResponse : Model.ErrorBase
    {
        /// <summary>
        /// The product and variation whose price was updated.
        /// </summary>
        public long ProductId { get; set; }
        public long VariationId { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime ModifiedTime { get; set; }
        /// <summary>
        /// 价格更新结果，更新值
        /// </summary>
        public double Price { get; set; }
    }
}
