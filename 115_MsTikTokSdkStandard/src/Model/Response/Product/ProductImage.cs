/*
 * Models a product image: its id, height and width, and arrays of image and thumbnail URLs.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Product
{
    public class ProductImage
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// May hold several URLs; null when url_list is absent.
        /// </summary>
        [JsonProperty("url_list")]
        public string[] UrlList { get; set; }

        [JsonProperty("height")]
        public int Height { get; set; }

        [JsonProperty("width")]
        public int Width { get; set; }

        [JsonProperty("thumb_url_list")]
        public string[] ThumbUrlList { get; set; }
    }

}
