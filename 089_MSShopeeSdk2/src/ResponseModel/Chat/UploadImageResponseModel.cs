
/*
 * Result of a chat image upload: the image url and its thumbnail.
 */
namespace MS.Shopee.Sdk2.ResponseModel.Chat
{
    public class UploadImageResponseModel
    {
        public string url { get; set; }
        public string thumbnail { get; set; }

    }
}
