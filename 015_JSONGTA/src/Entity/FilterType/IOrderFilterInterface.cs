namespace JSON.GTA.Entity.FilterType
{
    /// <summary>
    /// The settings of one order-filter condition, stored as JSON in OrderFilterItemModel.FilterJson.
    /// </summary>
    public interface IOrderFilterInterface
    {
    }
}
