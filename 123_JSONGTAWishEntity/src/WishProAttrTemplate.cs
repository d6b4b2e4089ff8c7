namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// A named set of attribute values to apply to products (table WishAttrTemplate).
    /// </summary>
    public class WishProAttrTemplate
    {
        public int SeqID { get; set; }

        public string TemplateName { get; set; }

        /// <summary>
        /// The attributes and their chosen values, as JSON.
        /// </summary>
        public string Content { get; set; }
    }
}
