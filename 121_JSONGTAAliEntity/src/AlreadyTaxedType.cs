namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// How an order line's tax was paid.
    /// </summary>
    public enum AlreadyTaxedType : byte
    {
        None = 0,
        Alipaytax,
        UnVatPaidNeeded
    }
}
