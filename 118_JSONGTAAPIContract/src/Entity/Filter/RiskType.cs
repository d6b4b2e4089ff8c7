namespace JSON.GTA.API.Contract.Entity.Filter
{
    /// <summary>
    /// Risk level of a logistics route for a destination.
    /// </summary>
    public enum RiskType
    {
        Low,
        Middle,
        High
    }
}
