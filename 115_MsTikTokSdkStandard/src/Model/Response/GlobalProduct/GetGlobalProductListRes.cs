/*
 * Models the global product list reply: the returned products plus a total count. Each product has
 * an id, name, status, SKU ids and times.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Response.GlobalProduct
{
    public class GetGlobalProductListRes
	{        
		    [JsonProperty("global_products")]
            public List<GlobalProductsItem> GlobalProducts { get; set; }
    
		    /// <summary>
		    /// Total as reported by the reply; it is not derived from GlobalProducts.
		    /// </summary>
		    [JsonProperty("total")]
            public int Total { get; set; }

	}
    
    public class ListSkusItem
	{        
		    /// <summary>
		    /// SKU ids here are strings, while the create and edit replies read global SKU ids as
		    /// long.
		    /// </summary>
		    [JsonProperty("id")]
            public string Id { get; set; }
    /// <summary>
    /// Seller-defined SKU
    /// </summary>
		    [JsonProperty("seller_sku")]
            public string SellerSku { get; set; }

	}
    
    public class GlobalProductsItem
	{        
		    [JsonProperty("create_time")]
            public long CreateTime { get; set; }
    /// <summary>
    /// Platform generation, if the id is the same, it represents the consistency of the product in the global dimension
    /// </summary>
		    [JsonProperty("id")]
            public string Id { get; set; }
    
		    [JsonProperty("name")]
            public string Name { get; set; }
    
		    [JsonProperty("skus")]
            public List<ListSkusItem> Skus { get; set; }
    
		    [JsonProperty("status")]
            public GlobalProductStatus Status { get; set; }
    
		    /// <summary>
		    /// CreateTime is a plain long while UpdateTime is nullable, so a missing or null
		    /// update_time stays null instead of 0.
		    /// </summary>
		    [JsonProperty("update_time")]
            public long? UpdateTime { get; set; }

	}    
}
