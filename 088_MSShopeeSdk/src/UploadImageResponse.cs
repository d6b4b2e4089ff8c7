/*
 * Image upload reply: a list of ImageInfo entries, each pairing an ImageUrl with a ShopeeImageUrl,
 * plus ErrorBase error fields.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    public class UploadImageResponse : Model.ErrorBase
    {
        public List<ImageInfo> ImageInfos { get; set; }
    }

    public class ImageInfo
    {
        public string ImageUrl { get; set; }

        public string ShopeeImageUrl { get; set; }
    }
}
