namespace MS.Wish
{
    /// <summary>
    /// Order state as the API names it; OrderAPI parses the "state" text into these names exactly.
    /// </summary>
    public enum WishOrderOnlineState
    {
        APPROVED,
        SHIPPED,
        REFUNDED,
        REQUIRE_REVIEW
    }
}
