/*
 * Body of a ready-to-ship reply: a purchase-order id (uint) and a purchase-order number for each
 * order item.
 */
using System.Collections.Generic;

namespace MS.Jumia.Sdk.Response
{
    public class ReadyToShipResponse
    {
        public List<OrderItem> OrderItems { get; set; }

    }

    public class OrderItem
    {
        public uint PurchaseOrderId { get; set; }

        public string PurchaseOrderNumber { get; set; }
    }
}
