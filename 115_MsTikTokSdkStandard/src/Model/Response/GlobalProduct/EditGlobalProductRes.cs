/*
 * Models the reply to a global product edit. It holds the edited product id, one result entry per
 * local product with that product's id and region, and the SKUs with their property lists.
 * Json.NET fills these classes by matching each JsonProperty key. Any list stays null when its key
 * is absent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Response.GlobalProduct
{
    public class EditGlobalProductRes
	{        
		    /// <summary>
		    /// One entry per local product the reply reports on; null if local_product_info is
		    /// missing.
		    /// </summary>
		    [JsonProperty("local_product_info")]
            public List<LocalProductInfoItem> LocalProductInfo { get; set; }
    /// <summary>
    /// Local product id
    /// </summary>
		    [JsonProperty("product_id")]
            public long ProductId { get; set; }
    
		    [JsonProperty("skus")]
            public List<SkusItem> Skus { get; set; }

	}
    
    public class LocalProductInfoItem
	{        
		    /// <summary>
		    /// Edit outcome text as sent; it is kept as a plain string and not checked here.
		    /// </summary>
		    [JsonProperty("local_product_edit_result")]
            public string LocalProductEditResult { get; set; }
    
		    [JsonProperty("local_product_id")]
            public long local_product_id { get; set; }
    
		    [JsonProperty("local_product_region")]
            public string local_product_region { get; set; }

	}
    
    public class SkuPropertyItem
	{        
		    /// <summary>
		    /// Attribute id, read as a long like the value id below.
		    /// </summary>
		    [JsonProperty("id")]
            public long Id { get; set; }
    /// <summary>
    /// Attribute name (e.g., Color, Size)
    /// </summary>
		    [JsonProperty("name")]
            public string Name { get; set; }
    /// <summary>
    /// attribute value id
    /// </summary>
		    [JsonProperty("value_id")]
            public long ValueId { get; set; }
    /// <summary>
    /// Value name (eg Red, XS)
    /// </summary>
		    [JsonProperty("value_name")]
            public string ValueName { get; set; }

	}
    
    public class SkusItem
	{        
		    [JsonProperty("global_sku_id")]
            public long GlobalSkuId { get; set; }
    
		    [JsonProperty("seller_sku")]
            public string SellerSku { get; set; }
    
		    [JsonProperty("sku_property")]
            public List<SkuPropertyItem> SkuProperty { get; set; }

	}    
}
