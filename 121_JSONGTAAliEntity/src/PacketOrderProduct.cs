/*
 * Puts a quantity of one order line into a package. The constructor copies the line's order,
 * product, store and SKU ids, so they stay set even when the line object isn't loaded.
 */
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An order line put in a package, with its quantity there.
    /// </summary>
    public class PacketOrderProduct
    {
        public PacketOrderProduct()
        {
        }

        public PacketOrderProduct(OnlineShop currentShop, OrderPacketInfo packet, AliOrderProduct product, long quantity)
        {
            CurrentShop = currentShop;
            OwnPacket = packet;
            Product = product;
            Quantity = quantity;
            // With a null product the ids stay at 0, and StoreCode and SKU stay null.
            if (product != null)
            {
                OrderID = product.OrderID;
                ProductID = product.ProductID;
                StoreCode = product.StoreCode;
                SKU = product.SKU;
            }
        }

        public OnlineShop CurrentShop { get; set; }

        public long ID { get; set; }

        public bool IsSubmitSuccess { get; set; }

        public long OrderID { get; set; }

        public int OutOfStockNum { get; set; }

        /// <summary>
        /// Skipped by JSON because the package already lists this line in PacketOrderProductList;
        /// serializing the link would lead back to the package again.
        /// </summary>
        [JsonIgnore]
        public OrderPacketInfo OwnPacket { get; set; }

        public long ProductID { get; set; }

        public long Quantity { get; set; }

        public string SKU { get; set; }

        public string StoreCode { get; set; }

        public AliOrderProduct Product { get; set; }
    }
}
