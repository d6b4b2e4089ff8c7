namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// How a product's prices by country are given.
    /// </summary>
    public enum NationalQuoteType
    {
        None = 0,
        Select
    }
}
