/*
 * Defines the request bodies for the product API: creating and editing a product, fetching one
 * product or a page of them, and updating SKU prices and stock. CreateProductRequest is the root,
 * and it nests images, SKUs with sales attributes and per-warehouse stock, certifications,
 * attributes, a size chart and a video, all mapped to snake_case keys by Newtonsoft.Json.
 * EditProductRequest is the same body plus product_id. Prices and package weight are decimals
 * passed through StringJsonConverter, while the package dimensions are nullable ints.
 */
using Ms.TikTok.Sdk.Standard.Converter;
using Ms.TikTok.Sdk.Standard.Model.Enum.Product;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.Product
{
    public class CreateProductRequest
    {
        [JsonProperty("product_name")]
        public string ProductName { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("category_id")]
        public string CategoryId { get; set; }
        [JsonProperty("brand_id")]
        public string BrandId { get; set; }
        [JsonProperty("images")]
        public ProductImage[] Images { get; set; }
        /// <summary>
        /// Nullable enum, so it stays null when no warranty period is set.
        /// </summary>
        [JsonProperty("warranty_period")]
        public WarrantyPeriodEnum? WarrantyPeriod { get; set; }
        [JsonProperty("warranty_policy")]
        public string WarrantyPolicy { get; set; }
        /// <summary>
        /// Length, width and height are nullable ints, so each one can be left unset on its own.
        /// </summary>
        [JsonProperty("package_length")]
        public int? PackageLength { get; set; }
        [JsonProperty("package_width")]
        public int? PackageWidth { get; set; }
        [JsonProperty("package_height")]
        public int? PackageHeight { get; set; }
        /// <summary>
        /// Serialized through StringJsonConverter instead of the default decimal handling; as a
        /// non-nullable decimal it is 0 until set.
        /// </summary>
        [JsonProperty("package_weight"), JsonConverter(typeof(StringJsonConverter))]
        public decimal PackageWeight { get; set; }
        [JsonProperty("size_chart")]
        public SizeChart SizeChart { get; set; }
        [JsonProperty("product_certifications")]
        public ProductCertification[] ProductCertifications { get; set; }
        /// <summary>
        /// A plain bool, so it is false unless set.
        /// </summary>
        [JsonProperty("is_cod_open")]
        public bool IsCodOpen { get; set; }
        [JsonProperty("skus")]
        public ProductSku[] Skus { get; set; }
        [JsonProperty("delivery_service_ids")]
        public string[] DeliveryServiceIds { get; set; }
        [JsonProperty("product_attributes")]
        public ProductAttribute[] ProductAttributes { get; set; }
        /// <summary>
        /// Resolves to the ExemptionOfIdentifierCode declared below in this namespace, not to the
        /// same-named class in the GlobalProduct request namespace.
        /// </summary>
        [JsonProperty("exemption_of_identifier_code")]
        public ExemptionOfIdentifierCode ExemptionOfIdentifierCode { get; set; }
        [JsonProperty("package_dimension_unit")]
        public string PackageDimensionUnit { get; set; }
        [JsonProperty("product_video")]
        public ProductVideo ProductVideo { get; set; }
        [JsonProperty("outer_product_id")]
        public string OuterProductId { get; set; }
    }

    /// <summary>
    /// Inherits every create field and adds product_id, so one body shape serves both create and
    /// edit.
    /// </summary>
    public class EditProductRequest: CreateProductRequest
    {
        [JsonProperty("product_id")]
        public string ProductId { get; set; }
    }

    /// <summary>
    /// Same name and shape as the class in the GlobalProduct request namespace, but a separate
    /// type; an instance of one cannot be assigned where the other is expected.
    /// </summary>
    public class ExemptionOfIdentifierCode
    {
        [JsonProperty("exemption_reason")]
        public int[] ExemptionReason { get; set; }
    }

    /// <summary>
    /// NeedAuditVersion is nullable, so it can stay null instead of being forced to false.
    /// </summary>
    public class GetProductDetailRequest
    {
        [JsonProperty("product_id")]
        public string ProductId { get; set; }
        [JsonProperty("need_audit_version")]
        public bool? NeedAuditVersion { get; set; }
    }

    /// <summary>
    /// Filters and paging for a product list; the time bounds are nullable, while PageNumber and
    /// PageSize are plain ints that are 0 until set.
    /// </summary>
    public class GetProductListRequest
    {
        /// <summary>
        /// Written as Enum.ProductStatusEnum, which resolves through the enclosing namespaces to
        /// the Model.Enum namespace, not to the imported Model.Enum.Product one.
        /// </summary>
        [JsonProperty("search_status")]
        public Enum.ProductStatusEnum? SearchStatus { get; set; }
        [JsonProperty("seller_sku_list")]
        public string[] SellerSkuList { get; set; }
        [JsonProperty("create_time_from")]
        public long? CreateTimeFrom { get; set; }
        [JsonProperty("create_time_to")]
        public long? CreateTimeTo { get; set; }
        [JsonProperty("update_time_from")]
        public long? UpdateTimeFrom { get; set; }
        [JsonProperty("update_time_to")]
        public long? UpdateTimeTo { get; set; }
        [JsonProperty("page_number")]
        public int PageNumber { get; set; }
        [JsonProperty("page_size")]
        public int PageSize { get; set; }
    }

    /// <summary>
    /// Pairs an attribute_id with an array of values, each of which carries a value id and a value
    /// name.
    /// </summary>
    public class ProductAttribute
    {
        [JsonProperty("attribute_id")]
        public string AttributeId { get; set; }
        [JsonProperty("attribute_values")]
        public ProductAttributeValue[] AttributeValues { get; set; }
    }

    public class ProductAttributeValue
    {
        [JsonProperty("value_id")]
        public string ValueId { get; set; }
        [JsonProperty("value_name")]
        public string ValueName { get; set; }
    }

    /// <summary>
    /// A certification entry that links one id to its images and files, with each image and file
    /// given as a reference.
    /// </summary>
    public class ProductCertification
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("images")]
        public ProductImage[] Images { get; set; }
        [JsonProperty("files")]
        public ProductFile[] Files { get; set; }
    }

    public class ProductFile
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
    }

    /// <summary>
    /// IdentifierCodeType is nullable and stays null until set, independently of IdentifierCode.
    /// </summary>
    public class ProductIdentifierCode
    {
        [JsonProperty("identifier_code")]
        public string IdentifierCode { get; set; }
        [JsonProperty("identifier_code_type")]
        public IdentifierCodeTypeEnum? IdentifierCodeType { get; set; }
    }

    /// <summary>
    /// An image reference carrying only an id; it is reused for product images, certification
    /// images and the per-SKU image in SalesAttribute.
    /// </summary>
    public class ProductImage
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// One SKU: its sales attributes, stock per warehouse, seller SKU and price, plus an optional
    /// identifier code and outer id.
    /// </summary>
    public class ProductSku
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("sales_attributes")]
        public SalesAttribute[] SalesAttributes { get; set; }
        [JsonProperty("stock_infos")]
        public StockInfo[] StockInfos { get; set; }
        [JsonProperty("seller_sku")]
        public string SellerSku { get; set; }
        /// <summary>
        /// Goes through the same StringJsonConverter as PackageWeight; it is not nullable, so it is
        /// 0 until set.
        /// </summary>
        [JsonProperty("original_price"), JsonConverter(typeof(StringJsonConverter))]
        public decimal OriginalPrice { get; set; }
        [JsonProperty("product_identifier_code")]
        public ProductIdentifierCode ProductIdentifierCode { get; set; }
        [JsonProperty("outer_sku_id")]
        public string OuterSkuId { get; set; }
    }

    public class ProductVideo
    {
        [JsonProperty("video_id")]
        public string VideoId { get; set; }
    }

    /// <summary>
    /// One sales attribute of a SKU, holding both value_id and custom_value as strings, plus an
    /// optional image for the SKU.
    /// </summary>
    public class SalesAttribute
    {
        [JsonProperty("attribute_id")]
        public string AttributeId { get; set; }
        [JsonProperty("attribute_name")]
        public string AttributeName { get; set; }
        [JsonProperty("value_id")]
        public string ValueId { get; set; }
        [JsonProperty("custom_value")]
        public string CustomValue { get; set; }
        [JsonProperty("sku_img")]
        public ProductImage SkuImg { get; set; }
    }

    public class SizeChart
    {
        [JsonProperty("img_id")]
        public string ImgId { get; set; }
    }

    /// <summary>
    /// AvailableStock is a plain int, so stock is 0 until set; the same shape serves both SKU
    /// creation and stock updates.
    /// </summary>
    public class StockInfo
    {
        [JsonProperty("warehouse_id")]
        public string WarehouseId { get; set; }
        [JsonProperty("available_stock")]
        public int AvailableStock { get; set; }
    }

    /// <summary>
    /// Price update body: a product id and, for each SKU id, a new original price.
    /// </summary>
    public class UpdatePriceRequest
    {
        [JsonProperty("product_id")]
        public string ProductId { get; set; }
        [JsonProperty("skus")]
        public UpdatePriceBySku[] Skus { get; set; }
    }

    public class UpdatePriceBySku
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// Same StringJsonConverter handling as ProductSku.OriginalPrice; 0 if never set.
        /// </summary>
        [JsonProperty("original_price"), JsonConverter(typeof(StringJsonConverter))]
        public decimal OriginalPrice { get; set; }
    }

    /// <summary>
    /// Stock update body: for each SKU id, the stock counts per warehouse, using the shared
    /// StockInfo shape.
    /// </summary>
    public class UpdateStockRequest
    {
        [JsonProperty("product_id")]
        public string ProductId { get; set; }
        [JsonProperty("skus")]
        public UpdateStockBySku[] Skus { get; set; }
    }

    public class UpdateStockBySku
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("stock_infos")]
        public StockInfo[] StockInfos { get; set; }
    }
}
