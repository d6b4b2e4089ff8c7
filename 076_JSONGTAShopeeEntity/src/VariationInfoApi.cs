#region

using System;

#endregion

namespace JSON.GTA.Shopee.Entity {
    /// <summary>
    /// Flat variation record as returned by the API. Unlike ShopeeVariation, it has no change
    /// notification and uses non-nullable times.
    /// </summary>
    public class VariationInfoApi {
        /// <summary>
        ///     规格Id
        /// </summary>
        public long VariationId { get; set; }

        /// <summary>
        ///     规格名字
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     SKU
        /// </summary>
        public string Sku { get; set; }

        /// <summary>
        ///     库存
        /// </summary>
        public int Stock { get; set; }

        /// <summary>
        ///     商品销售价格
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        ///     商品原价
        /// </summary>
        public double OriginalPrice { get; set; }

        /// <summary>
        ///     规格状态
        /// </summary>
        public VariationStatus Status { get; set; }

        /// <summary>
        ///     创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        ///     更新时间
        /// </summary>
        public DateTime UpdateTime { get; set; }
    }
}
