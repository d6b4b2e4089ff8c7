/*
 * Maps a product removal answer: data, code and request id come from UpdateSkuImageResponse, and
 * this class adds type, message and a per-SKU detail message list.
 */
namespace Ms.Lazada.Model.Response
{
    /// <summary>
    /// 产品删除返回
    /// </summary>
    public class RemoveProductResponse : UpdateSkuImageResponse
    {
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
