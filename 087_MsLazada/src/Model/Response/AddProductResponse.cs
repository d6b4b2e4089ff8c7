/*
 * Maps the answer to adding a product: ErrorBase supplies the error fields, and data gives the new
 * item id plus each SKU's shop, seller and SKU id.
 */
namespace Ms.Lazada.Model.Response
{
    /// <summary>
    /// 产品添加返回
    /// </summary>
    public class AddProductResponse : ErrorBase
    {
        public Data data { get; set; }
        public class Data
        {
            public long item_id { get; set; }

            public Sku_List[] sku_list { get; set; }
        }

        public class Sku_List
        {
            public string shop_sku { get; set; }

            public string seller_sku { get; set; }

            public string sku_id { get; set; }
        }
    }
}
