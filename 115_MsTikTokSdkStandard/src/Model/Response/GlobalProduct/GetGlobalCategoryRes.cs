using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Response.GlobalProduct
{
    /// <summary>
    /// Categories for global products, given as a flat list linked by ParentId.
    /// </summary>
    public class GetGlobalCategoryRes
	{        
		    [JsonProperty("category_list")]
            public List<GlobalCategoryListItem> CategoryList { get; set; }

	}
    /// <summary>
    /// Category list
    /// </summary>
    public class GlobalCategoryListItem
	{        
		    [JsonProperty("category_name")]
            public string CategoryName { get; set; }
    
		    [JsonProperty("id")]
            public string Id { get; set; }
    /// <summary>
    /// Is it a leaf node?
    /// </summary>
		    [JsonProperty("is_leaf")]
            public bool IsLeaf { get; set; }
    /// <summary>
    /// parent category id
    /// </summary>
		    [JsonProperty("parent_id")]
            public string ParentId { get; set; }

	}    
}
