/*
 * Holds one page of purchase orders: the result has fail and success flags, int paging figures and
 * an array of order summaries. Each summary carries store, supplier, totals, a status code with
 * its description, pickup status, the warehouse-entry order numbers, and creation and expiry times
 * as long values.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class AscpPoPageQueryResult
    {
        public Aliexpress_Ascp_Po_Pagequery_Result result { get; set; }
        public class Aliexpress_Ascp_Po_Pagequery_Result
        {
            /// <summary>
            /// Both fail and success are mapped, and there are no error code or message fields, so
            /// this type gives no failure details.
            /// </summary>
            public bool fail { get; set; }
            public Aliexpress_Ascp_Po_Pagequery_Datum[] data { get; set; }
            public bool success { get; set; }
            public int total_count { get; set; }
            public int page_index { get; set; }
            public int page_size { get; set; }
        }
        public class Aliexpress_Ascp_Po_Pagequery_Datum
        {
            /// <summary>
            /// 创建时间
            /// </summary>
            public long gmt_create { get; set; }
            public string store_code { get; set; }
            public string creator { get; set; }
            /// <summary>
            /// pre_arrive_time is a long here, while the pickup-order reply has a field of the same
            /// name typed as string.
            /// </summary>
            public long pre_arrive_time { get; set; }
            /// <summary>
            /// 状态描述
            /// </summary>
            public string status_desc { get; set; }
            public long total_sku_count { get; set; }
            public string total_amount { get; set; }
            public long gmt_expiration { get; set; }
            /// <summary>
            /// 采购数量
            /// </summary>
            public long total_quantity { get; set; }
            public string store_name { get; set; }
            public string supplier_name { get; set; }
            public long supplier_id { get; set; }
            public string purchase_order_no { get; set; }
            /// <summary>
            /// 采购单状态
            /// </summary>
            public long status { get; set; }
            /// <summary>
            /// 进仓单列表
            /// </summary>
            public string[] whc_order_no_list { get; set; }
            /// <summary>
            /// pickup_status is a bare int with no description beside it, unlike status, which
            /// pairs with status_desc.
            /// </summary>
            public int pickup_status { get; set; }
        }
    }
}
