/*
 * Reply listing a product's images, each with its id, position, address and variant ids; a missing
 * product_id reads null.
 */
namespace MS.Shopify.Sdk.New.Res.Products
{
    public class ProductImageRes : BaseRes
    {
        public ProductImage[] images { get; set; }

        public class ProductImage
        {
            public long id { get; set; }
            public long? product_id { get; set; }
            public int position { get; set; }
            public string src { get; set; }
            public long[] variant_ids { get; set; }
        }
    }
}
