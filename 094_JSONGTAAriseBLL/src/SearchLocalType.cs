namespace JSON.GTA.Arise.BLL
{
    /// <summary>
    /// Picks the rule and tag of a ProductLocalStateSearchItem.
    /// </summary>
    internal enum SearchLocalType
    {
        ToBeAnnounced = 0,
        LocalAdd = 1,
        Changed = 2,
        Draft = 3,
        Delete = 4,
        PublishFail = 5,
        Collect = 6,
    }
}
