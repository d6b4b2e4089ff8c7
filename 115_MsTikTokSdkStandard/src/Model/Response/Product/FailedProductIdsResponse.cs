namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    using Newtonsoft.Json;
    
    /// <summary>
    /// Product IDs that could not be locked. The array is null when the field is absent, not empty.
    /// </summary>
    public class FailedProductIdsResponse
    {
        #region public - properties
        /// <summary>
        /// Array of product ID that failed to lock price and inventory.
        /// </summary>
        [JsonProperty("failed_product_ids")]
        public string[] FailedProductIds { get; set; }
        #endregion
    }
}
