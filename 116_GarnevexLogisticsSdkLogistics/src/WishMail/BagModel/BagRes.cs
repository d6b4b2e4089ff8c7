/*
 * Base for bag-operation replies: code, message, timestamp and the raw response body.
 */
namespace Garnevex.Logistics.Sdk.Logistics.WishMail.BagModel
{
    public class BagRes
    {
        public int code { get; set; }
        public string message { get; set; }
        public string timestamp { get; set; }
        public string ResponseBody { get; set; }
    }
}
