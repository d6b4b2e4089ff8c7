/*
 * Image reference holding only an id string, used for product images and certification images.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class ImagesItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
