namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// The platform (or outside site) a shop or an account belongs to.
    /// </summary>
    public enum ShopType
    {
        UnKnown1,
        // No platform chosen yet (the carrier order windows' starting value).
        None = UnKnown1,
        Alliexpress,
        ALiEXPRESS,
        ALiExpress,
        ALiExpressEN,
        AALi,
        ALI1688,
        Amazon,
        AmazonUS,
        AmazonCA,
        AmazonAU,
        AmazonDE,
        AmazonFR,
        AmazonIT,
        AmazonJP,
        AmazonUK,
        AmazonCN,
        Wish,
        WishCN,
        WishFP,
        WishEU,
        WishAU,
        WishEN_ALI,
        WishGTA,
        WishLocal,
        WishMerchant,
        Lazada,
        LazadaUS,
        Shopee,
        Shopyy,
        OpencartMM,
        Shopify,
        Jumia,
        Joom,
        Vova,
        NORSALIO,
        Mercado,
        Pinduoduo,
        Taobao,
        LocalShop,
        LocalToYun,
        Group,
        GAMALL_IMG,
        XiaPu,
        MicroCosmetics,
        PPG,
        QQ,
        Facebook,
        Twitter,
        Yahoo,
        Google,
        Linkedin,
        Cribs,
        Yfrog,
        Youare,
        Microsoft,
        Baidu,
        Qpic,
        PPS,
        Tumblr,
        YouKu,
        ZhongSou,
        Plurk,
        td,
        Meilishuo,
        MiaoBo,
        Paypal,
        Tencent,
        Vmall,
        Apple,
        YoutubeUS,
        AriseProuduct,
        Arise,
        /// <summary>
        /// AliExpress Choice (JIT) shops
        /// </summary>
        Choice,
        momo,
        AliToB,
        TikTok,
        DXW,
        ebay,
        /// <summary>
        /// Products brought in from a seller's own (common) shop site
        /// </summary>
        ShopCommon,
        /// <summary>
        /// Alibaba.com (international) suppliers
        /// </summary>
        Alibaba,
        /// <summary>
        /// DHgate
        /// </summary>
        DHGate,
        /// <summary>
        /// The product library (PMS), through which products move between platforms
        /// </summary>
        PMS,
        AliExpress,
        Ali,
        Aliexpress,
        Alibaba_International,
        CHOICE,
        Ebay,
        eBay,
        JUMIA_COM,
        Ebay_Mall,
        /// <summary>
        /// The vendor's image-translation service, as the picture translation is asked for
        /// </summary>
        MelroDex,
        /// <summary>
        /// ShopEx, a shop system products are moved from
        /// </summary>
        ShopEx,
        ShopeeV2,

        /// <summary>
        /// The program's own files (Platforms\Json), such as the logistics centre's templates.
        /// </summary>
        Json,

        // The account's own product system, whose shops other shops quote products from.
        GTASys,
        // AliExpress shops found through the seller relations of a one-stop-service account.
        AliInternational
    }
}
