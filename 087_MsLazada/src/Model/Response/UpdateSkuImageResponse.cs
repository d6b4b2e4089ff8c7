/*
 * Holds raw data, a code and a request id; both removal responses extend it.
 */
namespace Ms.Lazada.Model.Response
{
    public class UpdateSkuImageResponse
    {
        public object data { set; get; }

        public string code { get; set; }

        public string request_id { set; get; }
    }
}
