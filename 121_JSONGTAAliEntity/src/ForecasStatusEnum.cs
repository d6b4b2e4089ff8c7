namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The result of a category forecast.
    /// </summary>
    public enum ForecasStatusEnum
    {
        None = 0,
        Success,
        Failure
    }
}
