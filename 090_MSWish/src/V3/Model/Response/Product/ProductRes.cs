/*
 * Response models for products. GetProductRes adds an id and two times to the create payload, and
 * the smaller types describe prices, shipping, media, options, stock, logistics and attributes.
 * GetProductListRes and FirstMileShippingRes declare no members, so they read exactly as their
 * base types do.
 */
using System;
using MS.Wish.V3.Model.Request.Product;
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Response.Product
{
    /// <summary>
    /// A product as the API returns it: the create payload plus its id and times.
    /// </summary>
    public class GetProductRes : CreateProductReq
    {
        /// <summary>
        /// These three are the only fields added to CreateProductReq. Every other field maps by the
        /// base class's keys.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("created_at")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty("updated_at")]
        public DateTime? UpdatedAt { get; set; }
    }

    /// <summary>
    /// List entries use the same keys as a single product.
    /// </summary>
    public class GetProductListRes : GetProductRes
    {
    }

    /// <summary>
    /// Adds the owning product's id to the variation fields.
    /// </summary>
    public class CreateVariationRes : CreateProductVariation
    {
        [JsonProperty("product_id")]
        public string ProductId { get; set; }
    }

    /// <summary>
    /// Shares every key with the first-mile update request, so the answer reads into the same shape
    /// that was sent.
    /// </summary>
    public class FirstMileShippingRes : UpdateFirstMileProductShippingReq
    {
    }

    public class GetBrandsReponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class GetColorsRes
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("hex_code")]
        public string HexCode { get; set; }
    }

    /// <summary>
    /// A decimal amount keeps a price such as 9.99 exact; CurrencyCode names the currency it is in.
    /// </summary>
    public class CurrencyPrice
    {
        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        [JsonProperty("currency_code")]
        public string CurrencyCode { get; set; }
    }

    /// <summary>
    /// One default shipping price for each warehouse.
    /// </summary>
    public class DefaultShippingPrices
    {
        [JsonProperty("warehouse_id")]
        public string WarehouseId { get; set; }

        [JsonProperty("default_shipping_price")]
        public CurrencyPrice DefaultShippingPrice { get; set; }
    }

    /// <summary>
    /// A price for one pair of warehouse and destination country.
    /// </summary>
    public class WarehouseToShipping
    {
        [JsonProperty("warehouse_id")]
        public string WarehouseId { get; set; }

        [JsonProperty("destination_country")]
        public string DestinationCountry { get; set; }

        [JsonProperty("price")]
        public CurrencyPrice Price { get; set; }
    }

    public class Video
    {
        [JsonProperty("url")]
        public string Url { get; set; }
    }

    public class ProductImage
    {
        [JsonProperty("url")]
        public string Url { get; set; }
    }

    public class Option
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Stock held in one warehouse, as a long count.
    /// </summary>
    public class Inventories
    {
        [JsonProperty("warehouse_id")]
        public string WarehouseId { get; set; }

        [JsonProperty("inventory")]
        public long Inventory { get; set; }
    }

    /// <summary>
    /// Every measure is a nullable decimal, so one the answer leaves out reads as null instead of
    /// 0.
    /// </summary>
    public class LogisticsDetails
    {
        [JsonProperty("weight")]
        public decimal? Weight { get; set; }

        [JsonProperty("length")]
        public decimal? Length { get; set; }

        [JsonProperty("width")]
        public decimal? Width { get; set; }

        [JsonProperty("height")]
        public decimal? Height { get; set; }

        [JsonProperty("origin_country")]
        public string OriginCountry { get; set; }
    }

    public class Attribute
    {
        /// <summary>
        /// This id is a long, while the other ids in these models are strings.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("constraint")]
        public Constraint Constraint { get; set; }
    }
}
