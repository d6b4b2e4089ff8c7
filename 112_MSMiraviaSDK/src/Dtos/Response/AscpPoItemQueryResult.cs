/*
 * Holds one page of purchase-order line items: the result carries paging figures as long, success
 * and error fields, and an array of line rows. Each row keeps prices, amounts and quantity as
 * strings, while the received good and defective counts and the SC item id are numeric, so any
 * arithmetic on prices needs parsing first.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class AscpPoItemQueryResult
    {
        public Aliexpress_Ascp_Po_Item_Query_Result result { get; set; }
        public class Aliexpress_Ascp_Po_Item_Query_Result
        {
            /// <summary>
            /// Holds only the rows of the requested page; total_count covers all pages, so with
            /// page_size 20 and total_count 45 there are three pages.
            /// </summary>
            public Aliexpress_Ascp_Po_Item_Query_Data_List[] data_list { get; set; }
            public string error_msg { get; set; }
            public bool success { get; set; }
            public long total_count { get; set; }
            public long page_index { get; set; }
            public string error_code { get; set; }
            public long page_size { get; set; }
        }
        public class Aliexpress_Ascp_Po_Item_Query_Data_List
        {
            public string barcode { get; set; }
            /// <summary>
            /// The _dec amounts are strings; compare them after parsing as decimal, since as text
            /// "9.5" sorts after "10.0".
            /// </summary>
            public string no_tax_purchase_amount_dec { get; set; }
            public string purchase_amount_dec { get; set; }
            public string purchase_price_dec { get; set; }
            /// <summary>
            /// 采购数量
            /// </summary>
            public string quantity { get; set; }
            public string no_tax_purchase_price_dec { get; set; }
            /// <summary>
            /// 收货残次数
            /// </summary>
            public long received_defective_qty { get; set; }
            /// <summary>
            /// 收货良品数
            /// </summary>
            public long received_normal_qty { get; set; }
            public string extend_fields { get; set; }
            public string title { get; set; }
            /// <summary>
            /// 采购单号
            /// </summary>
            public string purchase_order_no { get; set; }
            /// <summary>
            /// 增值税税率
            /// </summary>
            public string tax_rate { get; set; }
            /// <summary>
            /// 速卖通子SKU ID，SC编码
            /// </summary>
            public long sc_item_id { get; set; }
        }
    }
}
