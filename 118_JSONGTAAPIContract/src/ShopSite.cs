namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// The marketplace site (country/region) a shop or a category mapping belongs to.
    /// </summary>
    public enum ShopSite
    {
        None,
        Default,
        UnKnown,
        Other,
        Global,
        CN,
        US,
        UK,
        MY,
        TH,
        SG,
        ID,
        PH,
        VN,
        TW,
        BR,
        America,
        Brazil,
        Indonesia,
        Kenya,
        Philippines,
        Vietnam,
        Singapore,
        // Chinese (zh-CN), the language of Chinese category names.
        ZN_CN,

        // Shopee sites; 208 is the Philippines, which the Shopee product checks compare by number.
        ShopeeMY = 201,
        ShopeeTH,
        ShopeeTW,
        ShopeeID,
        ShopeeVN,
        ShopeeBr,
        ShopeeMX,
        ShopeePH,
        ShopeeCO,
        ShopeeES,

        // Jumia sites, as the Jumia shop form offers them.
        Ae = 301,
        Br,
        Cl,
        Co,
        Ke,
        Mx,
        Ma,
        Ng,
        Ug,
        Pk,
        Ph,
        ZA,
        Sa,
        Ivorycoast,
        // ShopEx shops' site, named for category maps.
        shopex,

        // The Arise marketplace; its capture mappings are kept under one site whichever name a page gives it.
        Arise = 401,
        Ali_Arise = Arise,
        united_arab_emirates = Arise,
        // AliExpress shops selling to every country (channel AE_GLOBAL).
        ALIGLOBAL,
        // Arise sites, as its channel list names them (ARISE_ES).
        ES,
        // The names the Choice part uses.
        AliExpress,
        CHOICE
    }
}
