namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A product's or order's state in the local database.
    /// </summary>
    public enum LocalState : byte
    {
        新建 = 0,
        载入 = 1,
        Modifed = 2,
        Exported = 3,
        正常 = 4,
        失败 = 5,
        Discard = 6
    }
}
