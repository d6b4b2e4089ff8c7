/*
 * Answer models for a product's category, brand, attributes and certifications, plus the
 * certifications a category asks for. Ids are kept as strings, as the answer gives them. BrandList
 * adds the brand's authorization state, read by its numeric code through AuthStatusEnum. The
 * response ProductFile extends the request-side file type with a List of strings, so one object
 * carries both sets of fields.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    public class ProductCategory
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("parent_id")]
        public string ParentId { get; set; }
        [JsonProperty("local_display_name")]
        public string LocalDisplayName { get; set; }
        /// <summary>
        /// A missing is_leaf reads as false, the same as a non-leaf category.
        /// </summary>
        [JsonProperty("is_leaf")]
        public bool IsLeaf { get; set; }
    }

    public class ProductBrand
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class BrandList : ProductBrand
    {
        /// <summary>
        /// A missing status reads as 0, which names no AuthStatusEnum member; only 1 and 2 are
        /// named.
        /// </summary>
        [JsonProperty("authorized_status")]
        public AuthStatusEnum AuthorizedStatus { get; set; }
    }

    public class ProductAttribute
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("values")]
        public AttributesValues[] Values { get; set; }
    }

    public class ProductCertification
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("images")]
        public ProductImage[] Images { get; set; }
        /// <summary>
        /// ProductFile here resolves to the response type below, not Request.Product.ProductFile,
        /// because this namespace is searched first.
        /// </summary>
        [JsonProperty("files")]
        public ProductFile[] Files { get; set; }
    }

    /// <summary>
    /// A certification file as the answer gives it, with its download addresses.
    /// </summary>
    public class ProductFile : Request.Product.ProductFile
    {
        [JsonProperty("list")]
        public string[] List { get; set; }
    }

    /// <summary>
    /// A certification a category asks for.
    /// </summary>
    public class ProductCertifications
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// A missing is_mandatory reads as false, the same as an optional certification.
        /// </summary>
        [JsonProperty("is_mandatory")]
        public bool IsMandatory { get; set; }
        [JsonProperty("sample")]
        public string Sample { get; set; }
    }
}
