namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// A value of a product attribute, grouped under the attribute by AttrName (table WishAttrValue).
    /// </summary>
    public class ProductAttrValue
    {
        public int SeqID { get; set; }

        public string AttrName { get; set; }

        public string AttrValue { get; set; }
    }
}
