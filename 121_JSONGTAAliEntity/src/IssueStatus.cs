namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An order's dispute state.
    /// </summary>
    public enum IssueStatus : byte
    {
        NO_ISSUE = 0,
        IN_ISSUE,
        END_ISSUE
    }
}
