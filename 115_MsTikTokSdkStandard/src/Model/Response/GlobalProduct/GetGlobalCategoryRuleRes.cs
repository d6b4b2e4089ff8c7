/*
 * Models the rules returned for a global category. Each rule lists product certifications, with
 * the regions where each is mandatory or optional, and says whether a size chart is supported and
 * required.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Response.GlobalProduct
{
    public class GetGlobalCategoryRuleRes
	{        
		    /// <summary>
		    /// Rule entries; null when category_rules is absent.
		    /// </summary>
		    [JsonProperty("category_rules")]
            public List<CategoryRulesItem> category_rules { get; set; }

	}
    
    public class ProductCertificationsItem
	{        
		    [JsonProperty("id")]
            public string Id { get; set; }
    
		    [JsonProperty("is_mandatory")]
            public bool IsMandatory { get; set; }
    
		    [JsonProperty("mandatory_regions")]
            public List<string> MandatoryRegions { get; set; }
    
		    [JsonProperty("name")]
            public string Name { get; set; }
    
		    [JsonProperty("optional_regions")]
            public List<string> OptionalRegions { get; set; }
    
		    [JsonProperty("sample")]
            public string Sample { get; set; }

	}
    
    public class SizeChartRule
	{        
		    [JsonProperty("is_size_chart_mandatory")]
            public bool IsSizeChartMandatory { get; set; }

	}
    
    public class CategoryRulesItem
	{        
		    [JsonProperty("product_certifications")]
            public List<ProductCertificationsItem> ProductCertifications { get; set; }
    
		    /// <summary>
		    /// A separate object holding only the mandatory flag; it is null if size_chart_rule is
		    /// absent, so check for null before reading IsSizeChartMandatory.
		    /// </summary>
		    [JsonProperty("size_chart_rule")]
            public SizeChartRule SizeChartRule { get; set; }
    
		    [JsonProperty("support_size_chart")]
            public bool SupportSizeChart { get; set; }

	}    
}
