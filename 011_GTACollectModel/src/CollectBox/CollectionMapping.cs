/*
 * Converts between a stored product and the collection box view in both directions, copying only
 * Id, title, image, SKU code and attribute description.
 */
namespace GTA.Collect.Model.CollectBox
{
    public static class CollectionMapping
    {
        public static CollectionBoxInfo CollectionMappingTo(this ProductInfo model)
        {
            return new CollectionBoxInfo
            {
                Id = model.Id,
                ProductTitle = model.ProductTitle,
                ImageUrl = model.ImageUrl,
                SkuCode = model.SkuCode,
                AttributeDescription = model.AttributeDescription,
            };
        }

        public static ProductInfo CollectionMappingTo(this CollectionBoxInfo model)
        {
            // A null ImageUrl becomes an empty string on this way back, while the other direction
            // copies it unchanged; all other fields keep their defaults.
            return new ProductInfo
            {
                Id = model.Id,
                ProductTitle = model.ProductTitle,
                ImageUrl = model.ImageUrl ?? "",
                SkuCode = model.SkuCode,
                AttributeDescription = model.AttributeDescription,
            };
        }
    }
}
