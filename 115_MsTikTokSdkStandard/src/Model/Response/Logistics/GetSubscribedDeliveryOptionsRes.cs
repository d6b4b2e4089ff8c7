/*
 * Models the delivery options each warehouse has subscribed to. Each warehouse id has a list of
 * entries, each pairing a delivery option enum value with a service id and name.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Logistics
{
    public class GetSubscribedDeliveryOptionsRes
	{        
		    [JsonProperty("warehouse_list")]
            public WarehouseInfo[] WarehouseList { get; set; }

	}
    
    public class WarehouseInfo
	{        
		    [JsonProperty("warehouse_id")]
            public string WarehouseId { get; set; }
    
		    [JsonProperty("warehouse_delivery")]
            public WarehouseDelivery[] WarehouseDelivery { get; set; }

	}
    
    public class WarehouseDelivery
	{        
		    /// <summary>
		    /// Mapped onto DeliveryOptionEnum rather than kept as text.
		    /// </summary>
		    [JsonProperty("delivery_option")]
            public DeliveryOptionEnum DeliveryOption { get; set; }
    
		    [JsonProperty("service_id")]
            public string ServiceId { get; set; }
    
		    [JsonProperty("service_name")]
            public string ServiceName { get; set; }

	}    
}
