/*
 * Holds a complete Shopify product as the program stores it: shop and product ids, texts,
 * statuses, prices, stock and timestamps. It also holds the collections of variants, variant
 * options and images. Two values are computed from the data: the first image's address, and a
 * validation message that stays empty unless the subject is blank or whitespace.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.ComponentModel;

namespace JSON.GTA.Shopify.Entity
{
    /// <summary>
    /// 完整的Shopify商品：基本信息、变体、选项和图片
    /// </summary>
    public class ShopifyProduct : IPlatformProduct, ITranslate
    {
        /// <summary>
        /// Starts with empty variant, option and image collections, so readers need no null checks
        /// unless a caller assigns null.
        /// </summary>
        public ShopifyProduct()
        {
            Variants = new ReadOnlyCollection<ShopifyVariantInfo>(new ShopifyVariantInfo[0]);
            VariantOptions = new ReadOnlyCollection<ShopifyVariantOption>(new ShopifyVariantOption[0]);
            Images = new ShopifyImage[0];
        }

        /// <summary>
        /// Fixed, so every instance reports Shopify as its platform.
        /// </summary>
        public ShopType FromShopType => ShopType.Shopify;

        public int LocalId { get; set; }
        public long ShopId { get; set; }
        public long? ProductId { get; set; }
        public string ProductIdentity { get; set; }
        /// <summary>
        /// Subject and Detail are the only two properties here marked TranslateAble.
        /// </summary>
        [TranslateAble]
        public string Subject { get; set; }
        public string ProductType { get; set; }
        public ProductSpecStatus ProudctSpec { get; set; }
        [TranslateAble]
        public string Detail { get; set; }
        public ProductLocalStatus LocalStatus { get; set; }
        public ShopifyProOnlineStatu OnlineStatus { get; set; }
        public double MinPrice { get; set; }
        public double MaxPrice { get; set; }
        public int Stock { get; set; }
        public string Tags { get; set; }
        public string Vendor { get; set; }
        public string PublishedScope { get; set; }
        public DateTime? OnlineCreateTime { get; set; }
        public DateTime? OnlineUpdateTime { get; set; }
        public DateTime? ReleaseTime { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string Handle { get; set; }
        public string TemplateSuffix { get; set; }
        public string AdminGraphqlApiId { get; set; }
        /// <summary>
        /// 线上变体编号，逗号分隔
        /// </summary>
        public string VariantIds { get; set; }
        public string ProductSource { get; set; }
        public object Source { get; set; }

        /// <summary>How often the product was moved to other shops, and whether it was.</summary>
        public int? MutualCount { get; set; }

        public bool IsImport { get; set; }
        public string ErrorMessage { get; set; }
        public long? CollectId { get; set; }
        public string CollectName { get; set; }
        public ReadOnlyCollection<ShopifyVariantOption> VariantOptions { get; set; }
        public ReadOnlyCollection<ShopifyVariantInfo> Variants { get; set; }
        /// <summary>
        /// Image below reads the first of these; it is null when this array is null or empty, or
        /// when its first entry has no address.
        /// </summary>
        public ShopifyImage[] Images { get; set; }
        /// <summary>
        /// 首图地址
        /// </summary>
        public string Image => Images?.FirstOrDefault()?.ImageUrl;
        /// <summary>
        /// 发布前的校验信息，无误时为空
        /// </summary>
        public string Error => string.IsNullOrWhiteSpace(Subject) ? "产品标题不能为空!" : string.Empty;
    }
}
