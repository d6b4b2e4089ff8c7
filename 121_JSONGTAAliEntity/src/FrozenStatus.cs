namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An order's frozen state.
    /// </summary>
    public enum FrozenStatus : byte
    {
        NO_FROZEN = 0,
        IN_FROZEN
    }
}
