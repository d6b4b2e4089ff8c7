namespace JSON.GTA.DHGate.Entity
{
    /// <summary>
    /// A product line of a DHgate order.
    /// </summary>
    public class DHOrderProduct
    {
        public long ItemId { get; set; }

        public string Sku { get; set; }

        public int Quantity { get; set; }
    }
}
