/*
 * Models the reply for an uploaded image: its id, URL, integer height and width, and its scene
 * mapped onto ImgSceneEnum.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Product.Upload
{
    public class UploadImageResponse
    {
        [JsonProperty("img_id")]
        public string ImgId { get; set; }
        [JsonProperty("img_url")]
        public string ImgUrl { get; set; }
        /// <summary>
        /// Height and width default to 0 when absent.
        /// </summary>
        [JsonProperty("img_height")]
        public int ImgHeight { get; set; }
        [JsonProperty("img_width")]
        public int ImgWidth { get; set; }
        [JsonProperty("img_scene")]
        public ImgSceneEnum ImgScene { get; set; }
    }

}
