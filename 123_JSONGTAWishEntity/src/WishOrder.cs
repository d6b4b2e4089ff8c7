/*
 * Plain data holder for one order line of a Wish invoice: its identifiers, SKU, name, quantity,
 * price and state as text.
 */
namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// A Wish order inside an invoice.
    /// </summary>
    public class WishOrder
    {
        public long OrderSeqID { get; set; }

        public string OrderID { get; set; }

        public string SKU { get; set; }

        public string ProductName { get; set; }

        public int Quantity { get; set; }

        public double Price { get; set; }

        public string State { get; set; }

        public string OrderReferenceNo { get; set; }
    }
}
