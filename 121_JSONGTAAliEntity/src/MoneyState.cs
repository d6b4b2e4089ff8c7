namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An order's fund state.
    /// </summary>
    public enum MoneyState
    {
        tbd = 0
    }
}
