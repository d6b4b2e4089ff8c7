namespace JSON.GTA.DHGate.Entity
{
    /// <summary>
    /// A DHgate order inside an invoice.
    /// </summary>
    public class DHOrder
    {
        public long OrderId { get; set; }

        public DHOrderProduct[] Products { get; set; }
    }
}
