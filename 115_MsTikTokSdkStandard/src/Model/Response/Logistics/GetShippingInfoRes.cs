using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Logistics
{
    public class GetShippingInfoRes
	{        
		    /// <summary>
		    /// Typed as a string although TrackingInfoList below models an object; a JSON object
		    /// here fails to read into a string.
		    /// </summary>
		    [JsonProperty("tracking_info_list")]
            public string TrackingInfoList { get; set; }

	}
    
    /// <summary>
    /// Wrapper for tracking events.
    /// </summary>
    public class TrackingInfoList
	{        
		    [JsonProperty("tracking_info")]
            public TrackingInfo[] TrackingInfo { get; set; }

	}
    
    public class TrackingInfo
	{        
		    /// <summary>
		    /// Event time as a numeric timestamp; the unit is set by the reply.
		    /// </summary>
		    [JsonProperty("update_time")]
            public long UpdateTime { get; set; }
    
		    [JsonProperty("description")]
            public string Description { get; set; }

	}    
}
