namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    using Enum;
    using Newtonsoft.Json;
    
    /// <summary>
    /// Full product detail. The three dimensions are nullable ints, so a missing dimension stays
    /// null while weight, a plain decimal, reads as 0. The dimension unit names the unit for the
    /// three sizes, so for example 10 means 10 cm or 10 inch. UpdateTime and CreateTime read as 0
    /// when absent. The exemption property is typed from the request model through a subclass so
    /// one shape serves both ways.
    /// </summary>
    public class GetProductDetailResponse
    {
        #region public - properties
        /// <summary>
        /// Product ID.
        /// </summary>
        [JsonProperty("product_id")]
        public string ProductId { get; set; }
        
        /// <summary>
        /// Product status enum.
        /// </summary>
        [JsonProperty("product_status")]
        public ProductStatusEnum ProductStatus { get; set; }
        
        /// <summary>
        /// Product name.
        /// </summary>
        [JsonProperty("product_name")]
        public string ProductName { get; set; }
        
        /// <summary>
        /// Product category list.
        /// </summary>
        [JsonProperty("category_list")]
        public ProductCategory[] CategoryList { get; set; }
        
        /// <summary>
        /// Product brand information.
        /// </summary>
        [JsonProperty("brand")]
        public ProductBrand Brand { get; set; }
        
        /// <summary>
        /// Product image.
        /// </summary>
        [JsonProperty("images")]
        public ProductImage[] Images { get; set; }
        
        /// <summary>
        /// Product video.
        /// </summary>
        [JsonProperty("video")]
        public ProductVideo Video { get; set; }
        
        /// <summary>
        /// Product description.
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }
        
        /// <summary>
        /// Warranty period.
        /// </summary>
        [JsonProperty("warranty_period")]
        public WarrantyPeriod WarrantyPeriod { get; set; }
        
        /// <summary>
        /// Warranty policy.
        /// </summary>
        [JsonProperty("warranty_policy")]
        public string WarrantyPolicy { get; set; }
        
        /// <summary>
        /// Package length.
        /// </summary>
        [JsonProperty("package_length")]
        public int? PackageLength { get; set; }
        
        /// <summary>
        /// Package width.
        /// </summary>
        [JsonProperty("package_width")]
        public int? PackageWidth { get; set; }
        
        /// <summary>
        /// Package height.
        /// </summary>
        [JsonProperty("package_height")]
        public int? PackageHeight { get; set; }
        
        /// <summary>
        /// Package weight.
        /// </summary>
        [JsonProperty("package_weight")]
        public decimal PackageWeight { get; set; }
        
        /// <summary>
        /// SKU list.
        /// </summary>
        [JsonProperty("skus")]
        public GetProductDetailSku[] Skus { get; set; }
        
        /// <summary>
        /// Product certification informaton.
        /// </summary>
        [JsonProperty("product_certifications")]
        public ProductCertification[] ProductCertifications { get; set; }
        
        /// <summary>
        /// Size chart.
        /// </summary>
        [JsonProperty("size_chart")]
        public ProductImage SizeChart { get; set; }
        
        /// <summary>
        /// Whether is cod open.
        /// </summary>
        [JsonProperty("is_cod_open")]
        public bool IsCodOpen { get; set; }
        
        /// <summary>
        /// Product attribute.
        /// </summary>
        [JsonProperty("product_attributes")]
        public ProductAttribute[] ProductAttributes { get; set; }
        
        /// <summary>
        /// QC reason.
        /// </summary>
        [JsonProperty("qc_reasons")]
        public QCReason[] QCReasons { get; set; }
        
        /// <summary>
        /// Product last update timestamp.
        /// </summary>
        [JsonProperty("update_time")]
        public long UpdateTime { get; set; }
        
        /// <summary>
        /// Product creation timestamp.
        /// </summary>
        [JsonProperty("create_time")]
        public long CreateTime { get; set; }
        
        
        /// <summary>
        /// Delivery service info.
        /// </summary>
        [JsonProperty("delivery_services")]
        public DeliveryService[] DeliveryServices { get; set; }
        
        /// <summary>
        /// Manufacturer identifier code exemption information.
        /// </summary>
        [JsonProperty("exemption_of_identifier_code")]
        public ProductExemptionOfIdentifierCode ProductExemptionOfIdentifierCode { get; set; }
        
        /// <summary>
        /// Define the dimension unit when upload product. Supported dimension units are cm and inch.
        /// </summary>
        [JsonProperty("package_dimension_unit")]
        public string PackageDimensionUnit { get; set; }
        #endregion
    }

    /// <summary>
    /// One SKU of the detail. The price and identifier code are single objects, while stock comes
    /// as a list across warehouses.
    /// </summary>
    public class GetProductDetailSku
    {
        #region public - properties
        /// <summary>
        /// Sku id.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        
        /// <summary>
        /// Seller sku.
        /// </summary>
        [JsonProperty("seller_sku")]
        public string SellerSku { get; set; }
        
        /// <summary>
        /// Product price.
        /// </summary>
        [JsonProperty("price")]
        public ProductPrice Price { get; set; }
        
        /// <summary>
        /// Stock information.
        /// </summary>
        [JsonProperty("stock_infos")]
        public StockInfo[] StockInfos { get; set; }
        
        /// <summary>
        /// Manufacturer code.
        /// </summary>
        [JsonProperty("product_identifier_code")]
        public ProductIdentifierCode ProductIdentifierCode { get; set; }
        
        /// <summary>
        /// Sales attributes.
        /// </summary>
        [JsonProperty("sales_attributes")]
        public GetProductDetailSkuSalesAttribute[] SalesAttributes { get; set; }
        #endregion
    }  

    /// <summary>
    /// One sales attribute value chosen on a SKU; its ids are strings, unlike the long ids in the
    /// attribute lookup.
    /// </summary>
    public class GetProductDetailSkuSalesAttribute
    {
        #region public - properties
        /// <summary>
        /// Attribute id.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        
        /// <summary>
        /// Attribute name.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        
        /// <summary>
        /// Attribute value id.
        /// </summary>
        [JsonProperty("value_id")]
        public string ValueId { get; set; }
        
        /// <summary>
        /// Attribute value name.
        /// </summary>
        [JsonProperty("value_name")]
        public string ValueName { get; set; }
        
        /// <summary>
        /// SKU image.
        /// </summary>
        [JsonProperty("sku_img")]
        public ProductImage SkuImg { get; set; }
        #endregion
    }
}
