/*
 * Holds product query parameters: filter and search text, time bounds on updates and creation,
 * paging by offset and limit, options and a seller SKU list.
 */
namespace Ms.Lazada.Model.ProductModel
{
    public class ProductInfo
    {
        public string filter { set; get; }
        public string search { set; get; }
        public string update_before { set; get; }
        public string update_after { set; get; }
        public string create_after { set; get; }
        public string create_before { set; get; }
        public int offset { set; get; }
        public int limit { set; get; }
        public string options { set; get; }
        public string sku_seller_list { set; get; }
    }
}
