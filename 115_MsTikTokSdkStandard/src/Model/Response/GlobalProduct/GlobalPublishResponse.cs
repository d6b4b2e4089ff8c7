/*
 * Models the reply to publishing a global product to shops: one entry per shop with its region,
 * the local product id, a result string and the SKU mapping. Each SKU links the global SKU id to
 * the local SKU id, local seller SKU and local sale attributes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Response.GlobalProduct
{
    public class GlobalPublishResponse
	{        
		    [JsonProperty("publish_list")]
            public List<PublishListItem> PublishList { get; set; }

	}
    
    public class LocalSaleAttributesItem
	{        
		    [JsonProperty("attribute_id")]
            public string AttributeId { get; set; }
    
		    [JsonProperty("value_id")]
            public string ValueId { get; set; }

	}
    
    public class PublishSkusItem
	{        
		    /// <summary>
		    /// All ids in this reply are strings, unlike the long ids used by the create and edit
		    /// replies.
		    /// </summary>
		    [JsonProperty("global_sku_id")]
            public string GlobalSkuId { get; set; }
    
		    [JsonProperty("local_sale_attributes")]
            public List<LocalSaleAttributesItem> LocalSaleAttributes { get; set; }
    
		    [JsonProperty("local_seller_sku")]
            public string LocalSellerSku { get; set; }
    
		    [JsonProperty("local_sku_id")]
            public string LocalSkuId { get; set; }

	}
    
    public class PublishListItem
	{        
		    [JsonProperty("local_product_id")]
            public string LocalProductId { get; set; }
    
		    [JsonProperty("local_product_publish_result")]
            public string LocalProductPublishResult { get; set; }
    
		    [JsonProperty("shop_id")]
            public string ShopId { get; set; }
    
		    [JsonProperty("shop_region")]
            public string ShopRegion { get; set; }
    
		    [JsonProperty("skus")]
            public List<PublishSkusItem> Skus { get; set; }

	}    
}
