/*
 * Models the delivery options available for shipping. Each option has an id and name, weight and
 * dimension limits, and the shipping providers that serve it. All limits are ints, and every
 * nested array or object stays null when its key is absent.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Logistics
{
    public class GetShippingProviderRes
	{        
		    [JsonProperty("delivery_option_list")]
            public DeliveryOption[] DeliveryOptionList { get; set; }

	}
    
    public class DeliveryOption
	{        
		    [JsonProperty("delivery_option_id")]
            public string DeliveryOptionId { get; set; }
    
		    [JsonProperty("delivery_option_name")]
            public string DeliveryOptionName { get; set; }
    
		    /// <summary>
		    /// The limit objects carry no unit field; the numbers are kept as sent.
		    /// </summary>
		    [JsonProperty("item_weight_limit")]
            public ItemWeightLimit ItemWeightLimit { get; set; }
    
		    [JsonProperty("item_dimension_limit")]
            public ItemDimensionLimit ItemDimensionLimit { get; set; }
    
		    [JsonProperty("shipping_provider_list")]
            public ShippingProviderInfo[] ShippingProviderList { get; set; }

	}
    
    public class ShippingProviderInfo
	{        
		    [JsonProperty("shipping_provider_id")]
            public string ShippingProviderId { get; set; }
    
		    [JsonProperty("shipping_provider_name")]
            public string ShippingProviderName { get; set; }

	}
    
    public class ItemDimensionLimit
	{        
		    [JsonProperty("length")]
            public int Length { get; set; }
    
		    [JsonProperty("width")]
            public int Width { get; set; }
    
		    [JsonProperty("height")]
            public int Height { get; set; }

	}
    
    public class ItemWeightLimit
	{        
		    /// <summary>
		    /// Both bounds come straight from the reply, and nothing here checks that MinWeight is
		    /// not above MaxWeight.
		    /// </summary>
		    [JsonProperty("max_weight")]
            public int MaxWeight { get; set; }
    
		    [JsonProperty("min_weight")]
            public int MinWeight { get; set; }

	}    
}
