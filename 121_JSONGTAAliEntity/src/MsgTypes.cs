namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The kind of a buyer message.
    /// </summary>
    public enum MsgTypes
    {
        Sys = 0,
        Member,
        Order,
        Product,
        Store,
        Image
    }
}
