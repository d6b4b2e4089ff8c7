namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The kind of a promotion, sent to the platform by name.
    /// </summary>
    public enum PromotionType
    {
        SingleMinus
    }
}
