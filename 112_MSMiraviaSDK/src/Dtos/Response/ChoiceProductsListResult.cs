/*
 * Holds one page of choice products: the result gives the total count, total pages, current page
 * and page size, plus a product list. Each product carries a price range, currency, title, image
 * URLs, audit state, category, total stock and its SKUs, and each SKU lists its stock per
 * warehouse. The row classes are nested inside ProductResult, so outside code names them through
 * both enclosing classes.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class ChoiceProductsListResult
    {
        public ProductResult result { get; set; }
        public class ProductResult
        {
            public int total_count { get; set; }
            /// <summary>
            /// current_page runs from the first page up to total_page; with 45 products at
            /// page_size 20, pages 1 and 2 hold 20 each and page 3 holds 5.
            /// </summary>
            public int total_page { get; set; }
            public Product_List[] product_list { get; set; }
            public int current_page { get; set; }
            public int page_size { get; set; }
            public class Product_List
            {
                /// <summary>
                /// The minimum and maximum prices are strings, so parse them before comparing.
                /// </summary>
                public string product_max_price { get; set; }
                public string created_time { get; set; }
                public string product_min_price { get; set; }
                /// <summary>
                /// image_urls is one string, not an array, so splitting it into separate URLs is up
                /// to the caller.
                /// </summary>
                public string image_urls { get; set; }
                public string title { get; set; }
                public string currency_code { get; set; }
                public int product_audit_status { get; set; }
                public Search_Sku_Info_List[] search_sku_info_list { get; set; }
                public string modified_time { get; set; }
                public string product_type { get; set; }
                public long leaf_category_id { get; set; }
                public long product_id { get; set; }
                /// <summary>
                /// total_stocks is an int, while sku_stock on each SKU is a long.
                /// </summary>
                public int total_stocks { get; set; }
                public string audit_failure_type { get; set; }
            }
            public class Search_Sku_Info_List
            {
                public string suggest_note { get; set; }
                public Sku_Warehouse_Stock_List[] sku_warehouse_stock_list { get; set; }
                public string seller_sku { get; set; }
                /// <summary>
                /// sku_stock is the SKU-level figure; the per-warehouse sellable_quantity values
                /// sit one level down in sku_warehouse_stock_list.
                /// </summary>
                public long sku_stock { get; set; }
                public long sku_id { get; set; }
                public string supply_price { get; set; }
                public string suggest_price { get; set; }
                public string sku_audit_status { get; set; }
                public string variation { get; set; }
                public string status { get; set; }
            }
            public class Sku_Warehouse_Stock_List
            {
                /// <summary>
                /// 速卖通海外仓
                /// </summary>
                public string warehouse_type { get; set; }
                /// <summary>
                /// 仓库名称
                /// </summary>
                public string warehouse_name { get; set; }
                public string warehouse_code { get; set; }
                public int sellable_quantity { get; set; }
            }
        }
    }
}
