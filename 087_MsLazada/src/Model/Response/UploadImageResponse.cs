/*
 * Maps an image upload answer: besides the ErrorBase fields, data.image gives the uploaded image's
 * hash code and URL.
 */
namespace Ms.Lazada.Model.Response
{
    /// <summary>
    /// 上传图片返回
    /// </summary>
    public class UploadImageResponse : ErrorBase
    {
        public Data data { get; set; }
        public class Data
        {
            public Image image { get; set; }
        }
        public class Image
        {
            public string hash_code { get; set; }
            public string url { get; set; }
        }
    }
}
