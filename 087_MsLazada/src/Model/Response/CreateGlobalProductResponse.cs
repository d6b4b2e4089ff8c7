/*
 * Maps the answer to creating a global product: error fields, code and request id at the top
 * level, and data with the item id and each SKU's shop, seller and SKU id.
 */
namespace Ms.Lazada.Model.Response
{
    /// <summary>
    /// 全球开店添加商品返回模型
    /// </summary>
    public class CreateGlobalProductResponse
    {
       
        /// <summary>
        /// Declares its own error fields instead of inheriting ErrorBase, so message gets no
        /// converter here.
        /// </summary>
        public string type { get; set; }

        public string message { get; set; }

        public string[] detail { set; get; }

        public string code { get; set; }
        public Data data { get; set; }
        public string request_id { get; set; }
        public class Data
        {
            public long item_id { get; set; }

            public Sku_List[] sku_list { get; set; }
        }

        public class Sku_List
        {
            public string shop_sku { get; set; }

            public string seller_sku { get; set; }

            /// <summary>
            /// sku_id is a long here, while the add and edit product responses read it as a string.
            /// </summary>
            public long sku_id { get; set; }
        }
    }
}
