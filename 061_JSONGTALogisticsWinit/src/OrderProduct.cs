using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.Winit
{
    /// <summary>
    /// One product line of an outbound order: the warehouse SKU, the quantity, its description and, for an
    /// eBay order, the item id the source order code is made of.
    /// </summary>
    public class OrderProduct
    {
        public OrderProduct(LogisticsProduct2 product, ShopType type)
        {
            SkuCode = product.SkuCode;
            DeclareQuantity = product.Quantity;
            Specification = product.SkuProperties;
            ItemId = type == ShopType.Ebay ? product.ProductId : null;
        }

        public string SkuCode { get; set; }

        public int DeclareQuantity { get; set; }

        public string Specification { get; set; }

        public string ItemId { get; set; }
    }
}
