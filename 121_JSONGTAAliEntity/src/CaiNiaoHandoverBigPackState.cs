namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A handover big bag's state.
    /// </summary>
    public enum CaiNiaoHandoverBigPackState : byte
    {
        None = 0,
        Draft,
        Committed,
        Received,
        Cancelled
    }
}
