/*
 * Describes a product for creation and update: ProductsAPI.CreateProduct and UpdateProduct both
 * send this body. Variations are listed inside it as CreateProductVariation entries.
 * CreateVariationReq reuses the variation shape to add one variation to an existing product, and
 * BulkUpdateRequest extends this class. Prices use CurrencyPrice, and the numeric and enum fields
 * are nullable so they can be left null.
 */
using System.Collections.Generic;
using MS.Wish.V3.Model.Enum.Product;
using MS.Wish.V3.Model.Response.Product;
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Product
{
    public class CreateProductReq
    {
        [JsonProperty("default_shipping_prices")]
        public List<DefaultShippingPrices> DefaultShippingPrices { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("tags")]
        public List<string> Tags { get; set; }

        /// <summary>
        /// MaxQuantity is a nullable long while ReferenceValue is a nullable int, so their ranges
        /// differ.
        /// </summary>
        [JsonProperty("max_quantity")]
        public long? MaxQuantity { get; set; }

        [JsonProperty("reference_value")]
        public int? ReferenceValue { get; set; }

        [JsonProperty("warehouse_to_shippings")]
        public List<WarehouseToShipping> WarehouseToShippings { get; set; }

        [JsonProperty("unit")]
        public string Unit { get; set; }

        [JsonProperty("brand_id")]
        public string BrandId { get; set; }

        [JsonProperty("msrp")]
        public CurrencyPrice Msrp { get; set; }

        [JsonProperty("video")]
        public Video Video { get; set; }

        [JsonProperty("parent_sku")]
        public string ParentSku { get; set; }

        [JsonProperty("condition")]
        public ProductConditionEnum? Condition { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Product Status is a plain string, whereas a variation's Status uses
        /// ProductSkuStatusEnum.
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("main_image")]
        public ProductImage MainImage { get; set; }

        [JsonProperty("variations")]
        public List<CreateProductVariation> Variations { get; set; }

        [JsonProperty("extra_images")]
        public List<ProductImage> ExtraImages { get; set; }
    }

    /// <summary>
    /// One SKU of a product with its own cost, price, options, GTIN, inventories, logistics details
    /// and status. It also carries an id field.
    /// </summary>
    public class CreateProductVariation
    {
        [JsonProperty("cost")]
        public CurrencyPrice Cost { get; set; }

        [JsonProperty("sku")]
        public string Sku { get; set; }

        /// <summary>
        /// A decimal, so fractional quantities can be expressed, unlike the whole-number
        /// MaxQuantity.
        /// </summary>
        [JsonProperty("quantity_value")]
        public decimal? QuantityValue { get; set; }

        [JsonProperty("price")]
        public CurrencyPrice Price { get; set; }

        [JsonProperty("options")]
        public List<Option> Options { get; set; }

        [JsonProperty("gtin")]
        public string Gtin { get; set; }

        [JsonProperty("inventories")]
        public List<Inventories> Inventories { get; set; }

        [JsonProperty("logistics_details")]
        public LogisticsDetails LogisticsDetails { get; set; }

        [JsonProperty("status")]
        public ProductSkuStatusEnum? Status { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// Adds no fields; ProductsAPI.CreateProductVariation posts it to
    /// products/{productId}/variations.
    /// </summary>
    public class CreateVariationReq : CreateProductVariation
    {
    }
}
