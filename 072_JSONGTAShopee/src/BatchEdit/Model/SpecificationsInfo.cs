using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.BatchEdit.Model
{
    /// <summary>
    /// A product with its category, the value the variation (specification) processors change.
    /// </summary>
    public class SpecificationsInfo
    {
        public SpecificationsInfo(ShopeeProduct shopeeProduct)
        {
            ShopeeProduct = shopeeProduct;
            CategoryId = shopeeProduct.CategoryId;
        }

        public long CategoryId { get; private set; }

        public ShopeeProduct ShopeeProduct { get; set; }
    }
}
