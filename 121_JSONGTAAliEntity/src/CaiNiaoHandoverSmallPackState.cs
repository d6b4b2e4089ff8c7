namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A handover parcel's state.
    /// </summary>
    public enum CaiNiaoHandoverSmallPackState : byte
    {
        None = 0,
        Committed,
        Received,
        Exception
    }
}
