/*
 * Request body for a file upload, carrying the file content as Base64 text under file_data and its
 * name under file_name.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.Product.Upload
{

    /// <summary>
    /// UploadFileRequest
    /// </summary>
    public class UploadFileRequest
    {
        /// <summary>
        /// file:byte[].Base64Encode()
        /// </summary>
        [JsonProperty("file_data")]
        public string FileData { get; set; }
        [JsonProperty("file_name")]
        public string FileName { get; set; }
    }
}
