namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// Which description of a product a detail edit works on.
    /// </summary>
    public enum DetailType
    {
        MobileDetail,
        WebDetail
    }
}
