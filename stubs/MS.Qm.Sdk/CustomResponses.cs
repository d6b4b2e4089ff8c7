// Stand-in for the vendor SDK's own answers to its picture-byte uploads (MS.Qm): the gateway's
// whole answer under its own field names, wrapper member included.
using QimenCloud.Api;

namespace MS.Qm
{
    public class PhotobankUploadimageforsdkCustomResponse : QimenCloudResponse
    {
        public Wrapper aliexpress_photobank_redefining_uploadimageforsdk_response { get; set; }

        public class Wrapper
        {
            public UploadResult result { get; set; }
        }

        public class UploadResult
        {
            public string file_name { get; set; }
            public string photobank_url { get; set; }
            public string status { get; set; }
            public string width { get; set; }
            public string height { get; set; }
            public string photobank_total_size { get; set; }
            public string photobank_used_size { get; set; }
            public string error_code { get; set; }
            public string error_message { get; set; }
        }
    }

    public class ImageUploadtempimageforsdkCustomResponse : QimenCloudResponse
    {
        public Wrapper aliexpress_image_redefining_uploadtempimageforsdk_response { get; set; }

        public class Wrapper
        {
            public UploadResult result { get; set; }
        }

        public class UploadResult
        {
            public string url { get; set; }
            public string error_code { get; set; }
            public string error_message { get; set; }
        }
    }
}
