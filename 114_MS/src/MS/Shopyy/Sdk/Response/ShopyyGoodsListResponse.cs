/*
 * Reply model for goodsList, which GoodsList fetches through the common endpoint with the common
 * token. Each Datum is one goods record with its option groups, sku rows, tags and image album.
 * code is the only int. Every other scalar, count included, arrives as a string, so numbers and
 * timestamps need parsing.
 */
namespace MS.Shopyy.Sdk.Response
{
    public class ShopyyGoodsListResponse
    {
        /// <summary>
        /// 0
        /// </summary>
        public int code { get; set; }
        /// <summary>
        /// 1
        /// </summary>
        public string count { get; set; }
        /// <summary>
        /// One page of goods; null when the reply carries no data key.
        /// </summary>
        public Datum[] data { get; set; }

        /// <summary>
        /// One goods record. price, cost_price and market_price are strings, so comparisons need
        /// numeric parsing first; as text, "10" sorts before "9".
        /// </summary>
        public class Datum
        {
            public string id { get; set; }
            public string store_id { get; set; }
            public string base_name { get; set; }
            public string brand_id { get; set; }
            public string goods_type_id { get; set; }
            /// <summary>
            /// category_path is a single string, while category_path_name further down is a string
            /// array.
            /// </summary>
            public string category_path { get; set; }
            public string category_id { get; set; }
            public string codeno { get; set; }

            public string image { get; set; }
            public string price { get; set; }
            public string cost_price { get; set; }
            public string market_price { get; set; }
            /// <summary>
            /// 0
            /// </summary>
            public string listorder { get; set; }
            /// <summary>
            /// 上架
            /// </summary>
            public string status { get; set; }
            /// <summary>
            /// 1588214405
            /// </summary>
            public string up_time { get; set; }
            /// <summary>
            /// 1950220805
            /// </summary>
            public string down_time { get; set; }
            /// <summary>
            /// create_time and modify_time are kept as raw text, with no date conversion.
            /// </summary>
            public string create_time { get; set; }
            public string modify_time { get; set; }
            public string template_page { get; set; }
            /// <summary>
            /// 58
            /// </summary>
            public string visit_counts { get; set; }
            /// <summary>
            /// 1
            /// </summary>
            public string buy_counts { get; set; }
            /// <summary>
            /// 0
            /// </summary>
            public string wishlist_counts { get; set; }
            /// <summary>
            /// 0
            /// </summary>
            public string comment_counts { get; set; }
            /// <summary>
            /// 0
            /// </summary>
            public string comment_value { get; set; }
            /// <summary>
            /// Stock arrives as text here; per-sku stock is in Sku.stock_nums.
            /// </summary>
            public string stock_nums { get; set; }
            /// <summary>
            /// 1
            /// </summary>
            public string sale_mode { get; set; }
            /// <summary>
            /// spec_mode is a string here but an int in the add and update requests, so compare it
            /// as text, e.g. "1", not 1.
            /// </summary>
            public string spec_mode { get; set; }
            /// <summary>
            /// 0
            /// </summary>
            public string is_diy_remark { get; set; }
            /// <summary>
            /// 0
            /// </summary>
            public string weight { get; set; }
            public string start_time { get; set; }
            public string end_time { get; set; }
            /// <summary>
            /// 0
            /// </summary>
            public string is_free_shipping { get; set; }
            /// <summary>
            /// 0
            /// </summary>
            public string special_offer_id { get; set; }
            /// <summary>
            /// 折
            /// </summary>
            public string discount { get; set; }
            public string title { get; set; }
            public string keywords { get; set; }
            public string descript { get; set; }
            public string mini_detail { get; set; }
            public string group_codeno { get; set; }
            public string moq { get; set; }
            public string is_bookable { get; set; }
            /// <summary>
            /// category_name and brand_name come as text next to category_id and brand_id.
            /// </summary>
            public string category_name { get; set; }
            public string brand_name { get; set; }
            /// <summary>
            /// Tags come as an array, while the add request sends goods_tags as one space-separated
            /// string.
            /// </summary>
            public string[] tags { get; set; }
            public Sku_Options[] sku_options { get; set; }
            public Sku[] sku { get; set; }
            /// <summary>
            /// details and property are typed object, so Json.NET leaves them as JObject, JArray or
            /// a primitive; cast them before reading.
            /// </summary>
            public object details { get; set; }
            /// <summary>
            /// &lt;p&gt;简单明了的商品描述应包含了产品讯息中一些基本资料，会让买家对产品有更进一步的了解，请及时提供最完整的资讯。&lt;/p&gt;
            /// </summary>
            public string detail { get; set; }
            public object property { get; set; }
            /// <summary>
            /// A flat image array, apart from the per-spec images under images_album.
            /// </summary>
            public string[] images { get; set; }
            /// <summary>
            /// Images grouped under one spec name, with one Spec_Image entry per spec value.
            /// </summary>
            public Images_Album images_album { get; set; }
            public string[] category_path_name { get; set; }
            public string[] rel_goods { get; set; }
        }

        /// <summary>
        /// One option group: a name plus its values in son.
        /// </summary>
        public class Sku_Options
        {
            /// <summary>
            /// 颜色
            /// </summary>
            public string name { get; set; }
            /// <summary>
            /// son_price, son_weight and son_id are separate string arrays beside son; nothing here
            /// checks that their lengths match.
            /// </summary>
            public string[] son { get; set; }
            public string[] son_price { get; set; }
            public string[] son_weight { get; set; }
            public string[] son_id { get; set; }
        }

        public class Is_Multi
        {
            public string id { get; set; }
            public string name { get; set; }
        }

        public class Images_Album
        {
            /// <summary>
            /// 颜色
            /// </summary>
            public string spec_name { get; set; }
            public Spec_Image[] spec_image { get; set; }
        }

        /// <summary>
        /// For each spec value, image is a single string and images is an array of strings.
        /// </summary>
        public class Spec_Image
        {
            public string muti_spec_value { get; set; }
            public string image { get; set; }
            public string[] images { get; set; }
        }

        /// <summary>
        /// One sku row, all text; unlike ShopyySkuListResponse.Datum, whose ids, stock and prices
        /// are numeric, nothing here is parsed.
        /// </summary>
        public class Sku
        {
            public string id { get; set; }
            public string goods_id { get; set; }
            public string sku_code { get; set; }
            public string codeno { get; set; }
            public string store_id { get; set; }
            public string base_name { get; set; }
            public string sku_value { get; set; }
            public string barcode { get; set; }
            public string stock_nums { get; set; }
            public string status { get; set; }
            public string price { get; set; }
            public string market_price { get; set; }
            public string cost_price { get; set; }
            public string weight { get; set; }
            public string create_time { get; set; }
            public string update_time { get; set; }
            /// <summary>
            /// 1
            /// </summary>
            public string is_instock { get; set; }
        }
    }
}
