using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    /// <summary>
    /// SKU image reference holding only an id string.
    /// </summary>
    public class SkuImg
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
