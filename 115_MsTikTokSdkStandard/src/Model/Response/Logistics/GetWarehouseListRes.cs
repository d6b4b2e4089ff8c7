/*
 * Models the seller's warehouse list. Each warehouse has an id, name, effect status, type, sub
 * type, a default flag and a full address. Status and type fields map onto enums from the imported
 * enum namespace, while address parts are all strings.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Logistics
{
    public class GetWarehouseListRes
	{        
		    /// <summary>
		    /// Each WarehouseInfoList is one warehouse, not a list; the array itself is the list.
		    /// </summary>
		    [JsonProperty("warehouse_list")]
            public WarehouseInfoList[] WarehouseList { get; set; }

	}
    
    public class WarehouseInfoList
	{        
		    [JsonProperty("warehouse_id")]
            public string WarehouseId { get; set; }
    
		    [JsonProperty("warehouse_name")]
            public string WarehouseName { get; set; }
    
		    [JsonProperty("warehouse_effect_status")]
            public WarehouseEffectStatusEnum WarehouseEffectStatus { get; set; }
    
		    [JsonProperty("warehouse_type")]
            public WarehouseTypeEnum WarehouseType { get; set; }
    
		    [JsonProperty("warehouse_sub_type")]
            public WarehouseSubTypeEnum WarehouseSubType { get; set; }
    
		    /// <summary>
		    /// Null when warehouse_address is absent, so read address fields only after a null
		    /// check.
		    /// </summary>
		    [JsonProperty("warehouse_address")]
            public WarehouseAddress WarehouseAddress { get; set; }
    /// <summary>
    /// False: normal warehouse (default) ;True:default warehouse
    /// </summary>
		    [JsonProperty("is_default")]
            public bool IsDefault { get; set; }

	}
    
    public class WarehouseAddress
	{        
		    [JsonProperty("region")]
            public string Region { get; set; }
    
		    [JsonProperty("state")]
            public string State { get; set; }
    
		    [JsonProperty("city")]
            public string City { get; set; }
    
		    [JsonProperty("district")]
            public string District { get; set; }
    
		    [JsonProperty("town")]
            public string Town { get; set; }
    
		    /// <summary>
		    /// Phone and zip code are strings, so leading zeros and symbols such as + are kept.
		    /// </summary>
		    [JsonProperty("phone")]
            public string Phone { get; set; }
    
		    [JsonProperty("contact_person")]
            public string ContactPerson { get; set; }
    
		    [JsonProperty("name")]
            public string Name { get; set; }
    
		    [JsonProperty("zipcode")]
            public string ZipCode { get; set; }
    
		    /// <summary>
		    /// Full address as one string from the reply; it is not built from the parts above.
		    /// </summary>
		    [JsonProperty("full_address")]
            public string FullAddress { get; set; }
    /// <summary>
    /// Region code : Enables cross-country integration and adaptation
    /// </summary>
		    [JsonProperty("region_code")]
            public string RegionCode { get; set; }

	}    
}
