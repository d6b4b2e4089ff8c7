using System.Collections.Generic;

namespace MS.Shopify.Sdk.Request
{
    /// <summary>
    /// Variant body for products/{id}/variants.json; the namespace2 key of its metafields is sent
    /// as namespace.
    /// </summary>
    public class VariantInfo2
    {
        public long? image_id { get; set; }
        public double price { get; set; }
        public string sku { get; set; }
        public string option1 { get; set; }
        public string option2 { get; set; }
        public string option3 { get; set; }
        public List<Metafields> metafields { get; set; }
    }

    /// <summary>
    /// Variant body for variants/{id}.json; id selects the variant.
    /// </summary>
    public class VariantInfo3 : EditVariantInfo
    {
    }

    /// <summary>
    /// Product body for products/{id}.json; images may carry the ids of existing images.
    /// </summary>
    public class EditProduct : Product
    {
        public long id { get; set; }
        public new List<EditImageInfo> images { get; set; }
    }
}
