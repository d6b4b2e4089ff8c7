namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// Where a buyer conversation comes from.
    /// </summary>
    public enum MsgSources
    {
        Msg = 0,
        Order
    }
}
