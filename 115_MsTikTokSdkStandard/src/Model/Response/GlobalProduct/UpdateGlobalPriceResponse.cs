/*
 * Holds the reply's failed_skus array as FailedSkusItem entries; null when the key is absent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Response.GlobalProduct
{
    public class UpdateGlobalPriceResponse
	{        
		    [JsonProperty("failed_skus")]
            public List<FailedSkusItem> FailedSkus { get; set; }

	}    
}
