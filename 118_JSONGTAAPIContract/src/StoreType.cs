namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// The kind of store a shop is on its platform (local, cross-border, global...).
    /// </summary>
    public enum StoreType
    {
        Normal,
        Common,
        CrossBoarder,
        Global,
        GLOBAL,
        GlobalSite,
        CN,
        CN_SUB,
        CNSC,
        Cnsc,
        CB,
        CBT,
        China,
        Chinese,
        AllBuy,
        TaoBao,
        Lazada,
        ShopeeGlobal,
        ShopeeCnsc,
        ShopeeTransshipment,
        ShopeeDomestic
    }
}
