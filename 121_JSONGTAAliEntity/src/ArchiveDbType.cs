namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The kinds of yearly archive files.
    /// </summary>
    public enum ArchiveDbType
    {
        Order = 0,
        OrderArchiveRecord
    }
}
