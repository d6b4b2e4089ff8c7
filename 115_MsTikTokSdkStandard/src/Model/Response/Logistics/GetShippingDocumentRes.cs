/*
 * Holds the document URL string returned for a shipping document request.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Logistics
{
    public class GetShippingDocumentRes
	{        
		    [JsonProperty("doc_url")]
            public string DocUrl { get; set; }

	}    
}
