namespace JSON.GTA.Logistics.DRARENIX
{
    /// <summary>
    /// One customs declaration line of an order, as the customs list shows it.
    /// </summary>
    public class OrderProduct
    {
    }
}
