/*
 * Request body for an image upload, made of Base64 image text and an ImgSceneEnum scene.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.Product.Upload
{
    /// <summary>
    /// UploadImageRequest
    /// </summary>
    public class UploadImageRequest
    {
        /// <summary>
        /// img:byte[].Base64Encode()
        /// </summary>
        [JsonProperty("img_data")]
        public string ImgData { get; set; }

        /// <summary>
        /// Not nullable, so an unset scene is the enum's zero value rather than null.
        /// </summary>
        [JsonProperty("img_scene")]
        public ImgSceneEnum ImgScene { get; set; }
    }
}
