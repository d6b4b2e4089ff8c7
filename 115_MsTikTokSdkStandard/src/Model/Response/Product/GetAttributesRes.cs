namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    using Enum;
    using Newtonsoft.Json;
    
    /// <summary>
    /// Attributes offered for a category. The array is null when the field is absent.
    /// </summary>
    public class GetAttributesRes
    {
        #region public - properties
        /// <summary>
        /// Attribute list.
        /// </summary>
        [JsonProperty("attributes")]
        public AttributesList[] Attributes { get; set; }
        #endregion
    }

    /// <summary>
    /// One attribute. AttributeType is read through default enum handling, so the JSON must hold a
    /// defined member name or number. An unknown name causes a read error. InputType holds the
    /// flags that say whether a value is required, multi-select or free text. Values is null when
    /// the field is absent.
    /// </summary>
    public class AttributesList
    {
        #region public - properties
        /// <summary>
        /// Attribute id.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        
        /// <summary>
        /// Attribute name.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        
        /// <summary>
        /// Attribute type. Enum values: SIZE_ATTRIBUTE 'size' attribute, MANDATORY_ATTRIBUTE 'Standard mandatory attribute', PROMOTABLE_MANDATORY_ATTRIBUTE 'Promotable mandatory attribute', OTHER_ATTRIBUTE 'Normal attribute'.
        /// </summary>
        [JsonProperty("attribute_type")]
        public AttributeTypeEnum AttributeType { get; set; }
        
        /// <summary>
        /// Attribute input type.
        /// </summary>
        [JsonProperty("input_type")]
        public AttributeInputType InputType { get; set; }
        
        /// <summary>
        /// Attribute value list.
        /// </summary>
        [JsonProperty("values")]
        public AttributesValues[] Values { get; set; }
        #endregion
    }

    /// <summary>
    /// One allowed value. Id is a long here, unlike the string ids elsewhere, so a non-numeric id
    /// would not read.
    /// </summary>
    public class AttributesValues
    {
        #region public - properties
        /// <summary>
        /// Attribute value id.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }
        
        /// <summary>
        /// Attribute value name.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        #endregion
    }    

    /// <summary>
    /// Input rules of an attribute; each flag reads as false when absent.
    /// </summary>
    public class AttributeInputType
    {
        #region public - properties
        /// <summary>
        /// Whether is required. If is_mandatory value is true, the attribute must be filled in upon uploading product.
        /// </summary>
        [JsonProperty("is_mandatory")]
        public bool IsMandatory { get; set; }
        
        /// <summary>
        /// Whether is multiple selected.
        /// </summary>
        [JsonProperty("is_multiple_selected")]
        public bool IsMultipleSelected { get; set; }
        
        /// <summary>
        /// Whether the attribute is customized. If is_customized value is true, it means the seller need to customize the attribute values for the specified attribute.
        /// </summary>
        [JsonProperty("is_customized")]
        public bool IsCustomized { get; set; }
        #endregion
    }    
}
