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
        Vietnam
    }
}
