/*
 * One certification entry: an id with lists of files and images, the images reusing ImagesItem.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class ProductCertificationsItem
    {
        [JsonProperty("files")]
        public List<FilesItem> Files { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("images")]
        public List<ImagesItem> Images { get; set; }
    }
}
