/*
 * Shared SKU fields inherited by SkusItem and SkuItemDetail: a numeric id, identifier code, sales
 * attributes, seller SKU and a per-warehouse stock list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class SkusItemBase
    {
        /// <summary>
        /// Id is a long here, while every other Id property in these models is a string.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }
        [JsonProperty("product_identifier_code")]
        public ProductIdentifierCode ProductIdentifierCode { get; set; }
        [JsonProperty("sales_attributes")]
        public List<SalesAttributesItem> SalesAttributes { get; set; }
        [JsonProperty("seller_sku")]
        public string SellerSku { get; set; }
        [JsonProperty("stock_infos")]
        public List<StockInfosItem> StockInfos { get; set; }
    }
}
