namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A detail module's review state.
    /// </summary>
    public enum DetailModuleState
    {
        tbd = 0,
        auditing,
        approved,
        refuse
    }
}
