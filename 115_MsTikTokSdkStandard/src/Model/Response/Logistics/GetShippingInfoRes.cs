/*
 * Models shipping tracking info. A private converter captures tracking_info_list as raw JSON text,
 * so any JSON shape can be read. TrackingInfoList and TrackingInfo describe the object form, and
 * text of that shape can be deserialized into TrackingInfoList to get typed events.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Logistics
{
    public class GetShippingInfoRes
	{        
		    /// <summary>
		    /// Typed as a string although TrackingInfoList below models an object; a JSON object
		    /// or array here is kept as its raw JSON text.
		    /// </summary>
		    [JsonProperty("tracking_info_list")]
		    [JsonConverter(typeof(RawJsonStringConverter))]
            public string TrackingInfoList { get; set; }

		    private class RawJsonStringConverter : JsonConverter
		    {
		        public override bool CanConvert(Type objectType)
		        {
		            return objectType == typeof(string);
		        }

		        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		        {
		            // A JSON null gives a null string.
		            if (reader.TokenType == JsonToken.Null)
		                return null;
		            // A JSON string is returned as its value, without added quotes.
		            if (reader.TokenType == JsonToken.String)
		                return (string)reader.Value;
		            // Objects, arrays, numbers and booleans are loaded as a JToken and written
		            // back on one line. For example, {"tracking_info":[]} comes back as that same
		            // text, and the number 5 as "5".
		            return JToken.Load(reader).ToString(Formatting.None);
		        }

		        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		        {
		            // Writes the text as a JSON string, so a value that was read from an object
		            // serializes back as a quoted string.
		            writer.WriteValue((string)value);
		        }
		    }

	}
    
    public class TrackingInfoList
	{        
		    [JsonProperty("tracking_info")]
            public TrackingInfo[] TrackingInfo { get; set; }

	}
    
    public class TrackingInfo
	{        
		    [JsonProperty("update_time")]
            public long UpdateTime { get; set; }
    
		    [JsonProperty("description")]
            public string Description { get; set; }

	}    
}
