namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// Whether an order rule is in force.
    /// </summary>
    public enum OrderRulesState
    {
        All = 0,
        Enabled,
        Disabled
    }
}
