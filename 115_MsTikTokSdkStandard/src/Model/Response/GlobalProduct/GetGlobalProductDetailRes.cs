/*
 * Models the full detail of one global product. It holds category, description, images, package
 * size and weight, attributes, certifications, size chart, SKUs, warranty, and the local products
 * tied to it by region. Member types not declared here, such as ImagesItem or SkuItemDetail,
 * resolve through the imported namespaces.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct;
using Ms.TikTok.Sdk.Standard.Model.Enum.Product;

namespace Ms.TikTok.Sdk.Standard.Model.Response.GlobalProduct
{
    public class GetGlobalProductDetailRes
	{        
		    [JsonProperty("category_id")]
            public long CategoryId { get; set; }
    
		    /// <summary>
		    /// Creation time as a raw long; its unit is not converted here.
		    /// </summary>
		    [JsonProperty("create_time")]
            public long CreateTime { get; set; }
    
		    [JsonProperty("description")]
            public string Description { get; set; }
    
		    [JsonProperty("exemption_of_identifier_code")]
            public ExemptionOfIdentifierCode ExemptionOfIdentifierCode { get; set; }
    
		    [JsonProperty("global_product_id")]
            public long GlobalProductId { get; set; }
    
		    [JsonProperty("images")]
            public List<ImagesItem> images { get; set; }
    
		    /// <summary>
		    /// Each entry pairs a local product id with its region.
		    /// </summary>
		    [JsonProperty("local_products")]
            public List<LocalProductsItem> LocalProducts { get; set; }
    
		    /// <summary>
		    /// Height, width and weight are nullable, so an absent or null value stays null.
		    /// PackageLength is a plain int, so an absent key reads as 0 and can't be told from a
		    /// real zero.
		    /// </summary>
		    [JsonProperty("package_height")]
            public int? PackageHeight { get; set; }
    
		    [JsonProperty("package_length")]
            public int PackageLength { get; set; }
    
		    /// <summary>
		    /// Weight is decimal, so a fractional value such as 1.25 is kept exactly.
		    /// </summary>
		    [JsonProperty("package_weight")]
            public decimal? PackageWeight { get; set; }
    
		    [JsonProperty("package_width")]
            public int? PackageWidth { get; set; }
    
		    [JsonProperty("product_attributes")]
            public List<ProductAttributesItem> ProductAttributes { get; set; }
    
		    [JsonProperty("product_certifications")]
            public List<GlobalProductCertification> ProductCertifications { get; set; }
    
		    [JsonProperty("product_name")]
            public string ProductName { get; set; }
    
		    [JsonProperty("size_chart")]
            public SizeChart SizeChart { get; set; }
    
		    [JsonProperty("skus")]
            public List<SkuItemDetail> Skus { get; set; }
    
		    /// <summary>
		    /// The JSON key read here is "warranty_period", so a reply using another key leaves
		    /// this null.
		    /// </summary>
		    [JsonProperty("warranty_period")]
            public WarrantyPeriodEnum?   WarrantyPeriod { get; set; }
    
		    /// <summary>
		    /// Warranty policy text, kept as a plain string.
		    /// </summary>
		    [JsonProperty("warranty_policy")]
            public string WarrantyPolicy { get; set; }
	}
    
    /// <summary>
    /// One local product entry: its long id and its region code string.
    /// </summary>
    public class LocalProductsItem
	{        
		    [JsonProperty("id")]
            public long Id { get; set; }
    
		    [JsonProperty("region")]
            public string Region { get; set; }

	}    
}
