using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.BatchEdit.Model
{
    /// <summary>
    /// A product's category and brand, the value the brand processor changes.
    /// </summary>
    public class BrandsInfo
    {
        public BrandsInfo(ProductBrandModel brandInfo, long? categoryId)
        {
            CategoryId = categoryId ?? 0;
            BrandInfo = brandInfo;
        }

        public long CategoryId { get; private set; }

        public ProductBrandModel BrandInfo { get; set; }
    }
}
