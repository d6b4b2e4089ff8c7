namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    using Enum;
    using Newtonsoft.Json;
    
    /// <summary>
    /// One page of the product list. Total is the count of all products in the shop, so compare it
    /// with the number of products read so far to know when paging ends.
    /// </summary>
    public class GetProductListResponse
    {
        #region public - properties
        /// <summary>
        /// Number of products in this shop.
        /// </summary>
        [JsonProperty("total")]
        public long Total { get; set; }
        
        /// <summary>
        /// Basic information of all products.
        /// </summary>
        [JsonProperty("products")]
        public GetProductListInfo[] Products { get; set; }
        #endregion
    }

    /// <summary>
    /// Summary of one product. The arrays are null when absent. GlobalSyncFailedReasons is filled
    /// only when cross-region publishing failed.
    /// </summary>
    public class GetProductListInfo
    {
        #region public - properties
        /// <summary>
        /// Product ID.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        
        /// <summary>
        /// Product name.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        
        /// <summary>
        /// Product status enum.
        /// </summary>
        [JsonProperty("status")]
        public ProductStatusEnum Status { get; set; }
        
        /// <summary>
        ///  SKUs information.
        /// </summary>
        [JsonProperty("skus")]
        public GetProductListSku[] Skus { get; set; }
        
        /// <summary>
        /// Product sales region.
        /// </summary>
        [JsonProperty("sale_regions")]
        public string[] SaleRegions { get; set; }
        
        /// <summary>
        /// Timestamp of when product was created.
        /// </summary>
        [JsonProperty("create_time")]
        public long CreateTime { get; set; }
        
        /// <summary>
        /// Timestamp of when product was updated.
        /// </summary>
        [JsonProperty("update_time")]
        public long UpdateTime { get; set; }
        
        /// <summary>
        /// Failure reasons for products that have failed to synchronize in a cross-region product publishing scenario.
        /// </summary>
        [JsonProperty("global_sync_failed_reasons")]
        public string[] GlobalSyncFailedReasons { get; set; }
        #endregion
    }

    /// <summary>
    /// Summary SKU with price and stock only; fetch the product detail for attributes and codes.
    /// </summary>
    public class GetProductListSku
    {
        #region public - properties
        /// <summary>
        /// SKU ID.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        
        /// <summary>
        /// Seller SKU.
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
        #endregion
    }       
}
