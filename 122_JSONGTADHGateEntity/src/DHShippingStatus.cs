namespace JSON.GTA.DHGate.Entity
{
    /// <summary>
    /// Where a package product's shipping notice to DHgate stands.
    /// </summary>
    public enum DHShippingStatus : byte
    {
        NotShipped = 0,
        Shipped = 1,
        Failed = 2
    }
}
