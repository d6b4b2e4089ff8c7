/*
 * Models the global attribute list reply. Each attribute carries an id, name, type, input rules
 * and its allowed values. The input rules say whether a value is mandatory, may be customized or
 * allows several selections, and in which regions it is mandatory.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Ms.TikTok.Sdk.Standard.Model.Enum;

namespace Ms.TikTok.Sdk.Standard.Model.Response.GlobalProduct
{
    public class GetGlobalAttributesRes
	{        
		    [JsonProperty("attributes")]
            public List<AttributesItem> Attributes { get; set; }

	}
    
    public class InputType
	{        
		    [JsonProperty("is_customized")]
            public bool IsCustomized { get; set; }
    
		    [JsonProperty("is_mandatory")]
            public bool IsMandatory { get; set; }
    
		    [JsonProperty("is_multiple_selected")]
            public bool IsMultipleSelected { get; set; }
    
		    /// <summary>
		    /// Region codes where the attribute is mandatory; null when the key is missing.
		    /// </summary>
		    [JsonProperty("mandatory_regions")]
            public List<string> MandatoryRegions { get; set; }

	}
    
    public class ValuesItem
	{        
		    [JsonProperty("id")]
            public string Id { get; set; }
    
		    [JsonProperty("name")]
            public string Name { get; set; }

	}
    
    public class AttributesItem
	{        
		    /// <summary>
		    /// Mapped onto AttributeTypeEnum rather than kept as text.
		    /// </summary>
		    [JsonProperty("attribute_type")]
            public AttributeTypeEnum AttributeType { get; set; }
    
		    [JsonProperty("id")]
            public string Id { get; set; }
    
		    [JsonProperty("input_type")]
            public InputType InputType { get; set; }
    
		    [JsonProperty("name")]
            public string Name { get; set; }
    
		    /// <summary>
		    /// Predefined values for the attribute, with string ids; null if values is absent.
		    /// </summary>
		    [JsonProperty("values")]
            public List<ValuesItem> Values { get; set; }

	}    
}
