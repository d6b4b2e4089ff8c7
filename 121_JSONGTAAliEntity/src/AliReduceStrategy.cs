namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// When a product's stock is reduced.
    /// </summary>
    public enum AliReduceStrategy : byte
    {
        ReductionOrder = 0,
        payment_decrease_inventory,
        withOrder
    }
}
