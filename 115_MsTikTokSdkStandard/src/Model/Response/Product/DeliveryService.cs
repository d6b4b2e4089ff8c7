namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    using Newtonsoft.Json;
    
    /// <summary>
    /// Delivery service set on a product. The ID is kept as a string; it is a long number, and
    /// treating it as a double would lose digits.
    /// </summary>
    public class DeliveryService
    {
        #region public - properties
        /// <summary>
        /// Enumeration values: 7078457236979491333, 7078510417279387654, 7261502011753192965, 7270161662015646214.
        /// </summary>
        [JsonProperty("delivery_service_id")]
        public string DeliveryServiceId { get; set; }
        
        /// <summary>
        /// Different match options of DS.
        /// </summary>
        [JsonProperty("delivery_option_name")]
        public string DeliveryOptionName { get; set; }
        
        /// <summary>
        /// Delivery service switch status.
        /// </summary>
        [JsonProperty("delivery_service_status")]
        public bool DeliveryServiceStatus { get; set; }
        #endregion
    }
}
