using MS.Shopee.Sdk.Enum;
using System;
using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// One page of the product list. Keep fetching while More is true, and use Total only as the
    /// overall count.
    /// </summary>
    public class GetProductListInfoResponse : Model.ErrorBase
    {
        /// <summary>
        /// 获取产品列表接口
        /// </summary>
        public List<ProductInfo> ProductInfo { get; set; }
        /// <summary>
        /// 是否取得更多产品
        /// False=此次获取结束，
        /// True=可以继续获取
        /// </summary>
        public bool More { get; set; }
        /// <summary>
        /// 产品总条数
        /// </summary>
        public int Total { get; set; }
    }

    /// <summary>
    /// Summary row of a product in the list. Fetch the product's details for its full fields.
    /// </summary>
    public class ProductInfo
    {
        /// <summary>
        /// 产品ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 店铺ID
        /// </summary>
        public long ShopId { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdaeTime { get; set; }
        /// <summary>
        /// 产品状态 NORMAL:正常，DELETED :删除
        /// </summary>
        public ShopeeProductStaeEnum Status { get; set; }
        /// <summary>
        /// 产品sku编号
        /// </summary>
        public string Sku { get; set; }
        /// <summary>
        /// 变体
        /// </summary>
        public List<Variation> Variations { get; set; }

        /// <summary>
        /// True when the product's variations are described by tier variations rather than a flat
        /// list.
        /// </summary>
        public bool IsTwotierItem { get; set; }
    }

    /// <summary>
    /// Pairs a variation's SKU with its id, which can be used for per-variation price or stock
    /// updates.
    /// </summary>
    public class Variation
    {
        /// <summary>
        /// 变种的sku
        /// </summary>
        public string VariationSku { get; set; }
        /// <summary>
        /// 变种的ID
        /// </summary>
        public long VariationId { get; set; }
    }
}
