using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    /// <summary>
    /// A product's category and attributes, the value the attribute processor changes.
    /// </summary>
    public class PropertiesInfo
    {
        public PropertiesInfo(ShopeeAttribute[] productAttribute, long? categoryId)
        {
            CategoryId = categoryId ?? 0;
            ProductAttribute = productAttribute;
        }

        public long CategoryId { get; private set; }

        public ShopeeAttribute[] ProductAttribute { get; set; }
    }
}
