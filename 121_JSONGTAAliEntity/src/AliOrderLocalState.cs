namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An order's state in the local database (column LOCALSTATE).
    /// </summary>
    public enum AliOrderLocalState
    {
        None = 0,
        WAIT_SEND,
        PART_SEND,
        SHIPPING,
        DELIVERED,
        RECEIVED,
        CANCEL,
        Exception
    }
}
