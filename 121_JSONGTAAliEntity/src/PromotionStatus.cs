namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The state of a promotion, read from the platform's name; Unknown and Void when it is not one of these.
    /// </summary>
    public enum PromotionStatus
    {
        Unknown,
        Void
    }
}
