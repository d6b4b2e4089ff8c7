namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    using Newtonsoft.Json;
    
    /// <summary>
    /// Rules for a category; null when the field is absent.
    /// </summary>
    public class GetCategoryRuleRes
    {
        #region public - properties
        /// <summary>
        /// Category rules.
        /// </summary>
        [JsonProperty("category_rules")]
        public CategoryRuleList[] CategoryRules { get; set; }
        #endregion
    }

    /// <summary>
    /// Rule flags for one category. Each bool reads as false when absent, so a missing flag counts
    /// as not supported or not required.
    /// </summary>
    public class CategoryRuleList
    {
        #region public - properties
        /// <summary>
        /// Does this category support size chart.
        /// </summary>
        [JsonProperty("support_size_chart")]
        public bool SupportSizeChart { get; set; }
        
        /// <summary>
        /// Does this category support COD.
        /// </summary>
        [JsonProperty("support_cod")]
        public bool SupportCod { get; set; }
        
        /// <summary>
        /// Is this category size chart mandatory or not.
        /// </summary>
        [JsonProperty("is_size_chart_mandatory")]
        public bool IsSizeChartMandatory { get; set; }
        
        /// <summary>
        /// Product certification.
        /// </summary>
        [JsonProperty("product_certifications")]
        public ProductCertifications[] ProductCertifications { get; set; }
        
        /// <summary>
        /// manufacturer code exemption.
        /// </summary>
        [JsonProperty("exemption_of_identifier_code")]
        public ExemptionOfIdentifierCode ExemptionOfIdentifierCode { get; set; }
        #endregion
    }

    /// <summary>
    /// Whether the category lets a product skip the manufacturer identifier code.
    /// </summary>
    public class ExemptionOfIdentifierCode
    {
        #region public - properties
        /// <summary>
        /// Does this category support identifier code.
        /// </summary>
        [JsonProperty("support_identifier_code_exemption")]
        public bool SupportIdentifierCodeExemption { get; set; }
        #endregion
    }
}
