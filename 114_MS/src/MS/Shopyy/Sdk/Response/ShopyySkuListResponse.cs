/*
 * Reply model for skuList; unlike the goods list's Sku rows, the ids, stock and prices here are
 * typed numbers.
 */
namespace MS.Shopyy.Sdk.Response
{
    public class ShopyySkuListResponse
    {
        public int status { get; set; }
        public int code { get; set; }
        /// <summary>
        /// count stays a string, while code and status are ints.
        /// </summary>
        public string count { get; set; }
        public Datum[] data { get; set; }

        public class Datum
        {
            public long id { get; set; }
            public long goods_id { get; set; }
            public string sku_code { get; set; }
            public string codeno { get; set; }
            public long store_id { get; set; }
            public string base_name { get; set; }
            public string sku_value { get; set; }
            public string barcode { get; set; }
            /// <summary>
            /// An int, so a fractional or non-numeric stock value in the reply makes
            /// deserialization throw.
            /// </summary>
            public int stock_nums { get; set; }
            /// <summary>
            /// 1
            /// </summary>
            public string status { get; set; }
            /// <summary>
            /// Doubles, so prices carry binary rounding; for example, 0.1 + 0.2 is not exactly 0.3.
            /// </summary>
            public double price { get; set; }
            public double market_price { get; set; }
            public double cost_price { get; set; }
            public double weight { get; set; }
            public string create_time { get; set; }
            public string update_time { get; set; }
            public string is_instock { get; set; }
        }
    }
}
