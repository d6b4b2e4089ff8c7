namespace JSON.GTA.Entity.Filter
{
    /// <summary>
    /// What runs once an order filter has matched.
    /// </summary>
    public enum FilterType
    {
        CruxFilter
    }
}
