/*
 * Carries the fields shared by the create and edit global product requests, each mapped to its
 * snake_case JSON key by Newtonsoft.Json. Package weight and dimensions travel as strings, and
 * nested collections hold attributes, SKUs, per-SKU stock, certifications and size charts. Both
 * derived requests hide Skus with a list of their own, so which list gets filled depends on the
 * static type used to set it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{

    /// <summary>
    /// GlobalProductBaseRequest
    /// </summary>
    public class GlobalProductBaseRequest
    {
        [JsonProperty("global_product_name")]
        public string GlobalProductName { get; set; }

        [JsonProperty("category_version")]
        public string CategoryVersion { get; set; }

        [JsonProperty("global_category_list")]
        public string[] GlobalCategoryList { get; set; }

        [JsonProperty("global_brand_id")]
        public string globalBrandId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("video_id")]
        public string VideoId { get; set; }

        [JsonProperty("package_weight")]
        public string PackageWeight { get; set; }

        [JsonProperty("package_length")]
        public string PackageLength { get; set; }

        [JsonProperty("package_width")]
        public string PackageWidth { get; set; }

        [JsonProperty("package_height")]
        public string PackageHeight { get; set; }

        [JsonProperty("package_dimension_unit")]
        public string PackageDimensionUnit { get; set; }

        /// <summary>
        /// Nullable int, so it stays null when unset, unlike the package fields above, which are
        /// strings.
        /// </summary>
        [JsonProperty("warranty_period")]
        public int? WarrantyPeriod { get; set; }

        [JsonProperty("warranty_policy")]
        public string WarrantyPolicy { get; set; }
        [JsonProperty("product_attributes")]
        public ProductAttributesItem[] ProductAttributes { get; set; }

        /// <summary>
        /// Hidden by a new skus property in both the create and the edit request; a value set
        /// through this base type is not seen through the derived property.
        /// </summary>
        [JsonProperty("skus")]
        public List<SkusItem> Skus { get; set; }

        [JsonProperty("skus_stock_infos")]
        public List<SkusStockInfosItem> SkusStockInfos { get; set; }

        [JsonProperty("exemption_of_identifier_code")]
        public ExemptionOfIdentifierCode ExemptionOfIdentifierCode { get; set; }

        [JsonProperty("product_certifications")]
        public List<ProductCertificationsItem> ProductCertifications { get; set; }

        [JsonProperty("size_chart")]
        public SizeChart SizeChart { get; set; }
        [JsonProperty("products_source")]
        public string ProductsSource { get; set; }

        /// <summary>
        /// Not nullable, so an unset limit is 0 rather than null.
        /// </summary>
        [JsonProperty("max_purchase_per_customer")]
        public int MaxPurchasePerCustomer { get; set; }

        /// <summary>
        /// Kept beside SizeChart as a separate property with its own type, SizeChartItem; setting
        /// one does not set the other.
        /// </summary>
        [JsonProperty("size_chart_v2")]
        public SizeChartItem SizeChartV2 { get; set; }
    }
}
