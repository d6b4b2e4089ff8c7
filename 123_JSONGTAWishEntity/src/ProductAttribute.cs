namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// A product attribute (colour, size...) the user keeps, with its values (table WishAttribute).
    /// </summary>
    public class ProductAttribute
    {
        public int SeqID { get; set; }

        public string AttrName { get; set; }

        public ProductAttrValue[] Values { get; set; } = new ProductAttrValue[0];
    }
}
