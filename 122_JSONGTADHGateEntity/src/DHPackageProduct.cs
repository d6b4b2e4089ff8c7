namespace JSON.GTA.DHGate.Entity
{
    /// <summary>
    /// An order product put in a package, with the outcome of its shipping notice.
    /// </summary>
    public class DHPackageProduct
    {
        public long PackageId { get; set; }

        public long OrderId { get; set; }

        public long ItemId { get; set; }

        public int Quantity { get; set; }

        public DHShippingStatus ShippingStatus { get; set; }

        public string Message { get; set; }
    }
}
