/*
 * Maps a price and stock update answer: code, type and message, plus one detail message for each
 * seller SKU that was reported.
 */
namespace Ms.Lazada.Model.Response
{
    public class UpdatePriceQuantityResponse
    {
        public string code { get; set; }

        public string type { get; set; }

        public string message { get; set; }

        public Detail[] detail { set; get; }
        public class Detail
        {
            public string message { set; get; }
            public string seller_sku { set; get; }
        }
    }
}
