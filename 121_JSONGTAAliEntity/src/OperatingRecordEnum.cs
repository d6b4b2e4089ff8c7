namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The operations recorded on an order.
    /// </summary>
    public enum OperatingRecordEnum
    {
        None = 0,
        Submit,
        Print,
        Send,
        Split,
        Merge,
        Archive,
        Delete
    }
}
