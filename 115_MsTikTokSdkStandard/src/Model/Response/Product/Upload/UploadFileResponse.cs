/*
 * Models the reply for an uploaded file: its id, URL, name and type, all kept as strings with no
 * parsing of the URL or type.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Product.Upload
{
    public class UploadFileResponse
    {
        [JsonProperty("file_id")]
        public string FileId { get; set; }
        [JsonProperty("file_url")]
        public string FileUrl { get; set; }
        [JsonProperty("file_name")]
        public string FileName { get; set; }
        [JsonProperty("file_type")]
        public string FileType { get; set; }
    }

}
