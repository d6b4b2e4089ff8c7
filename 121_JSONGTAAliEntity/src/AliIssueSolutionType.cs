namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The kind of solution a seller adds to a dispute, sent by name; None adds no kind.
    /// </summary>
    public enum AliIssueSolutionType
    {
        None,
        refund,
        return_and_refund
    }
}
