namespace Ms.TikTok.Sdk.Standard.Model.Response.Shop
{
    using Newtonsoft.Json;
    
    /// <summary>
    /// List of shops the authorized seller can use; ShopList is null when the field is absent.
    /// </summary>
    public class GetShopInfoResponse
    {
        #region public - properties
        /// <summary>
        /// The list of shops.
        /// </summary>
        [JsonProperty("shop_list")]
        public ShopInfo[] ShopList { get; set; }
       #endregion
    }

    /// <summary>
    /// One shop. ShopId is the value sent as a query parameter on later calls. Type reads as 0 when
    /// absent, which is none of the listed values.
    /// </summary>
    public class ShopInfo
    {
        #region public - properties
        /// <summary>
        /// This parameter is needed in all API requests as a query parameter.
        /// </summary>
        [JsonProperty("shop_id")]
        public string ShopId { get; set; }
        
        /// <summary>
        /// Shop name.
        /// </summary>
        [JsonProperty("shop_name")]
        public string ShopName { get; set; }
        
        /// <summary>
        /// Region.
        /// </summary>
        [JsonProperty("region")]
        public string Region { get; set; }
        
        /// <summary>
        /// Enum values: 1: TikTok Local Shop, 2: TikTok Cross Border Shop, 3: Semi-Managed Account.
        /// </summary>
        [JsonProperty("type")]
        public int Type { get; set; }
        #endregion
    }   
}
