using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Response.GlobalProduct
{
    /// <summary>
    /// Result of creating a global product, with the ids assigned to its SKUs.
    /// </summary>
    public class CreateGlobalProductRes
	{        
		    /// <summary>
		    /// Held as long here, as is the SKU id below, so values beyond the int range are
		    /// kept.
		    /// </summary>
		    [JsonProperty("global_product_id")]
            public long GlobalProductId { get; set; }
    
		    [JsonProperty("skus")]
            public List<CreateSkusItemRes> Skus { get; set; }

	}
    
    /// <summary>
    /// Pairs a sales attribute with its value by id for a created SKU.
    /// </summary>
    public class SalesAttributesItem
	{        
		    [JsonProperty("attribute_id")]
            public string AttributeId { get; set; }
    
		    [JsonProperty("value_id")]
            public string ValueId { get; set; }

	}
    
    /// <summary>
    /// One created SKU with the global id assigned and the seller's own code.
    /// </summary>
    public class CreateSkusItemRes
	{        
		    [JsonProperty("global_sku_id")]
            public long GlobalSkuId { get; set; }
    
		    [JsonProperty("sales_attributes")]
            public List<SalesAttributesItem> SalesAttributes { get; set; }
    
		    [JsonProperty("seller_sku")]
            public string SellerSku { get; set; }

	}    
}
