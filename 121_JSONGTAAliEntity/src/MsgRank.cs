namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The colour mark of a buyer conversation.
    /// </summary>
    public enum MsgRank : byte
    {
        Rank0 = 0,
        Rank1,
        Rank2,
        Rank3,
        Rank4,
        Rank5
    }
}
