/*
 * Item images as two lists, one of URLs and one of image ids.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel
{
    public class Images
    {
        public List<string> image_url_list { get; set; }
        public List<string> image_id_list { get; set; }

    }
}
