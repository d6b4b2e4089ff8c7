/*
 * Shared product fields mapped to their JSON names: category, name, description, images, package
 * dimensions, attributes, certifications, size chart and warranty. The nested item types are built
 * from the other models in this namespace.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum.Product;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class GlobalProductBaseRequest
    {
        [JsonProperty("category_id")]
        public string CategoryId { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("exemption_of_identifier_code")]
        public ExemptionOfIdentifierCode ExemptionOfIdentifierCode { get; set; }
        [JsonProperty("images")]
        public List<ImagesItem> Images { get; set; }
        [JsonProperty("package_height")]
        public int? PackageHeight { get; set; }
        [JsonProperty("package_length")]
        public int? PackageLength { get; set; }
        /// <summary>
        /// Weight is a string while height, length and width are nullable ints, so a decimal weight
        /// such as "1.5" keeps its text form.
        /// </summary>
        [JsonProperty("package_weight")]
        public string PackageWeight { get; set; }
        [JsonProperty("package_width")]
        public int? PackageWidth { get; set; }
        [JsonProperty("product_attributes")]
        public List<ProductAttributesItem> ProductAttributes { get; set; }
        [JsonProperty("product_certifications")]
        public List<ProductCertificationsItem> ProductCertifications { get; set; }
        [JsonProperty("product_name")]
        public string ProductName { get; set; }
        [JsonProperty("size_chart")]
        public SizeChart SizeChart { get; set; }
        /// <summary>
        /// Nullable, so the warranty period can be left out.
        /// </summary>
        [JsonProperty("warranty_period")]
        public WarrantyPeriodEnum? WarrantyPeriod { get; set; }
        [JsonProperty("warranty_policy")]
        public string WarrantyPolicy { get; set; }
    }
}
