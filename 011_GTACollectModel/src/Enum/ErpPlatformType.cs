using System.ComponentModel;

namespace GTA.Collect.Model.Enum
{
    /// <summary>
    /// A different numbering from PlatFormType. Convert between them by mapping, never by casting.
    /// </summary>
    public enum ErpPlatformType
    {
        /// <summary>
        ///  不分平台展示
        /// </summary>
        [Description("无")]
        None = -1,

        /// <summary>
        /// 速卖通
        /// </summary>
        [Description("速卖通")]
        AliExpress = 0,
        /// <summary>
        /// Ebay
        /// </summary>
        [Description("Ebay")]
        Ebay = 1,
        /// <summary>
        /// Wish
        /// </summary>
        [Description("Wish")]
        Wish = 2,
        /// <summary>
        /// Lazada
        /// </summary>
        [Description("Lazada")]
        Lazada = 3,
        /// <summary>
        /// 亚马逊
        /// </summary>
        [Description("亚马逊")]
        Amazon = 4,
        /// <summary>
        /// 1688
        /// </summary>
        [Description("1688")]
        AliBaBa = 5,
        /// <summary>
        /// Joom
        /// </summary>
        [Description("Joom")]
        Joom = 6,
        /// <summary>
        /// Shopee
        /// </summary>
        [Description("Shopee")]
        Shopee = 7,
        /// <summary>
        /// Shopyy
        /// </summary>
        [Description("Shopyy")]
        Shopyy = 8,
        /// <summary>
        /// Shopify
        /// </summary>
        [Description("Shopify")]
        Shopify = 9,
        /// <summary>
        /// Vova
        /// </summary>
        [Description("Vova")]
        Vova = 10,
        /// <summary>
        /// Cdiscount
        /// </summary>
        [Description("Cdiscount")]
        Cdiscount = 11,
        /// <summary>
        /// Jumia
        /// </summary>
        [Description("Jumia")]
        Jumia = 12,
        /// <summary>
        /// Newegg
        /// </summary>
        [Description("新蛋")]
        Newegg = 13,

        [Description("TikTok")]
        TikTok = 14,

        /// <summary>
        /// The gap after 14 is intentional in the numbering. Values 15 to 19 are unused.
        /// </summary>
        [Description("Miravia")]
        Miravia = 20,

    }
}
