/*
 * Models an uploaded image: its id plus a list of region and URL pairs.
 */
using System.Collections.Generic;
namespace MS.Shopee.Sdk2.ResponseModel
{
    public class UploadImageResponseModel
    {
        public Image_info image_info { get; set; }
    }
    public class Image_url_list
    {
        public string image_url_region { get; set; }  // 图片区域
        public string image_url { get; set; }  // 图片URL
    }
    public class Image_info
    {
        public string image_id { get; set; }  // 图片ID
        /// <summary>
        /// One entry per region; it may be null, and the same image id covers every entry.
        /// </summary>
        public List<Image_url_list> image_url_list { get; set; }
    }
}
