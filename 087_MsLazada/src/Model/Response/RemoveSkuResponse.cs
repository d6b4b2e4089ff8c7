/*
 * Maps a SKU removal answer: data, code and request id come from UpdateSkuImageResponse, and this
 * class adds type, message and field-level details.
 */
namespace Ms.Lazada.Model.Response
{
    public class RemoveSkuResponse : UpdateSkuImageResponse
    {
        public string type { get; set; }

        public string message { get; set; }

        public Detail[] detail { set; get; }
        public class Detail
        {
            public string code { set; get; }
            public string message { set; get; }
            public string field { set; get; }
        }
    }
}
