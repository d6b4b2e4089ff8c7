namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    using Newtonsoft.Json;

    /// <summary>
    /// Category list reply; null when the field is absent.
    /// </summary>
    public class GetCategoriesRes
    {
        #region public - properties
        /// <summary>
        /// List of category.
        /// </summary>
        [JsonProperty("category_list")]
        public CagegoryIdList[] CategoryList { get; set; }
        #endregion
    }

    /// <summary>
    /// One category. IsLeaf marks the categories a product can be placed in. ParentId is a string,
    /// and a top-level category has parent "0", not null or empty.
    /// </summary>
    public class CagegoryIdList
    {
        #region public - properties
        /// <summary>
        /// Category id.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        
        /// <summary>
        /// Whether the category is the leaf node.
        /// </summary>
        [JsonProperty("is_leaf")]
        public bool IsLeaf { get; set; }
        
        /// <summary>
        /// Category local display name.
        /// </summary>
        [JsonProperty("local_display_name")]
        public string LocalDisplayName { get; set; }
        
        /// <summary>
        /// Parent category id, otherwise 0.
        /// </summary>
        [JsonProperty("parent_id")]
        public string ParentId { get; set; }
        #endregion
    }
}
