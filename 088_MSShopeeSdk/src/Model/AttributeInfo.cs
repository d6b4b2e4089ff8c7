namespace MS.Shopee.Sdk.Model
{
    /// <summary>
    /// One attribute value set on a product.
    /// </summary>
    public class AttributeInfo
    {
        public long AttrId { get; set; }
        public string AttrName { get; set; }
        public bool IsMandatory { get; set; }
        public string AttrType { get; set; }
        public string AttrValue { get; set; }
    }
}
