using System.ComponentModel;

namespace Garnevex.Logistics.Sdk.Common
{
    /// <summary>
    /// 平台类型枚举
    /// </summary>
    public enum PlatformTypeEnum
    {
        /// <summary>
        /// 速卖通
        /// </summary>
        [Description("速卖通")]
        AliExpress,

        /// <summary>
        /// Ebay
        /// </summary>
        [Description("Ebay")]
        Ebay,
        /// <summary>
        /// WISH
        /// </summary>
        [Description("Wish")]
        Wish,

        /// <summary>
        /// Lazada
        /// </summary>
        [Description("Lazada")]
        Lazada,
        /// <summary>
        /// Amazon
        /// </summary>
        [Description("Amazon")]
        Amazon,
        /// <summary>
        /// AliBaBa
        /// </summary>
        [Description("AliBaBa")]
        AliBaBa,
        /// <summary>
        /// Joom
        /// </summary>
        [Description("Joom")]
        Joom,
        /// <summary>
        /// 虾皮
        /// </summary>
        [Description("Shopee")]
        Shopee,

        /// <summary>
        /// Shopyy
        /// </summary>
        [Description("Shopyy")]
        Shopyy,
        /// <summary>
        /// Shopify
        /// </summary>
        [Description("Shopify")]
        Shopify,
        /// <summary>
        /// Vova
        /// </summary>
        [Description("Vova")]
        Vova,
        /// <summary>
        /// Cdiscount
        /// </summary>
        [Description("Cdiscount")]
        Cdiscount,
        /// <summary>
        /// Jumia
        /// </summary>
        [Description("Jumia")]
        Jumia,
        /// <summary>
        /// Newegg
        /// </summary>
        [Description("Newegg")]
        Newegg,
        /// <summary>
        /// Tiktok
        /// </summary>
        [Description("TikTok")]
        TikTok,
        /// <summary>
        /// tiktok global店铺
        /// </summary>
        [Description("TikTok全球店铺")]
        TikTokGlobal,
        /// <summary>
        /// tiktok global子店铺
        /// </summary>
        [Description("TikTok全球子店铺")]
        TikTokGlobalChild,
        /// <summary>
        /// Shopee Global店铺
        /// </summary>
        [Description("Shopee全球店铺")]
        ShopeeGlobal,
        /// <summary>
        /// Members here have no explicit values, so each takes its position counting from 0:
        /// AliExpress is 0, ShopeeGlobalMain is 18 and Miravia is 20. Inserting, removing or
        /// reordering a member shifts the number of every member after it, which changes what is
        /// sent as the platform in the authorization search and how stored numbers map back. Add
        /// new members at the end only.
        /// </summary>
        [Description("ShopeeGlobalMain")]
        ShopeeGlobalMain,
        /// <summary>
        /// Shopee Global子店铺
        /// </summary>
        [Description("Shopee全球子店铺")]
        ShopeeGlobalChild,
        /// <summary>
        /// Miravia
        /// </summary>
        [Description("Miravia")]
        Miravia,
    }
}
