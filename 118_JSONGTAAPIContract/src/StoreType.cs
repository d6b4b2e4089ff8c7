namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// The kind of store a shop is on its platform (local, cross-border, global...).
    /// </summary>
    public enum StoreType
    {
        // The three kinds the Shopee login code tells apart: a site shop of its own, a global (CNSC) merchant, and a site shop under one.
        Normal,
        CN,
        CN_SUB,
        // The names the Shopee parts use for them.
        Common = Normal,
        ShopeeDomestic = Normal,
        TaoBao = Normal,
        Global = CN,
        GLOBAL = CN,
        CNSC = CN,
        Cnsc = CN,
        ShopeeCnsc = CN,
        ShopeeGlobal = CN,
        AllBuy = CN,
        CB = CN,
        CBT = CN,
        China = CN,
        Chinese = CN,
        CrossBoarder = CN,
        GlobalSite = CN_SUB,
        ShopeeTransshipment = CN_SUB,
        Lazada
    }
}
