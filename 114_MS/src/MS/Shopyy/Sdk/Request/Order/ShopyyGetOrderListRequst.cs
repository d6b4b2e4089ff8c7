/*
 * Model for the order-list reply: ShopyyOrder deserializes the orderList response into it. Datum
 * holds one order, and the nested classes hold line items, buyer, addresses and snapshot text.
 * Every scalar inside the nested classes is a string, so Json.NET stores numeric or timestamp
 * tokens as text and callers parse them themselves. Only code, status and count at the top level
 * are ints.
 */
namespace MS.Shopyy.Sdk.Request.Order
{
    public class ShopyyGetOrderListRequst
    {
        /// <summary>
        /// Read together with status; the other replies checked in this code treat code 0 as
        /// success.
        /// </summary>
        public int code { get; set; }
        public int status { get; set; }
        /// <summary>
        /// An int here, unlike the string count of the goods and sku list replies, so a non-numeric
        /// value makes deserialization throw.
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// Null when the reply omits data, so check it before iterating.
        /// </summary>
        public Datum[] data { get; set; }

        /// <summary>
        /// One order; its amounts arrive as text, so fields such as pay_amount need parsing before
        /// any arithmetic or comparison.
        /// </summary>
        public class Datum
        {
            public string id { get; set; }
            public string codeno { get; set; }
            public string client_id { get; set; }
            public string source { get; set; }
            public string item_count { get; set; }
            public string item_price { get; set; }
            public string total_price { get; set; }
            public string coupon_price { get; set; }
            public string shipping_price { get; set; }
            public string payable_amount { get; set; }
            public string pay_amount { get; set; }
            public string status { get; set; }
            public string source_itemno { get; set; }
            public string is_proxy { get; set; }
            public string source_shopyyno { get; set; }
            public string source_shopyyno_store_name { get; set; }
            public string proxy_client_id { get; set; }
            /// <summary>
            /// Timestamps such as create_time, pay_time and finish_time are kept as raw text, with
            /// no date conversion.
            /// </summary>
            public string create_time { get; set; }
            public string modify_time { get; set; }
            public string email { get; set; }
            public string pay_time { get; set; }
            public string finish_time { get; set; }
            public string reward_point { get; set; }
            public string status_remark { get; set; }
            public string status_code { get; set; }
            public string invoice { get; set; }
            public string payment_method { get; set; }
            public string encrypt_type { get; set; }
            public string extra_package_info { get; set; }
            public string refund_money { get; set; }
            /// <summary>
            /// Line items of the order; null if the reply omits them.
            /// </summary>
            public Items[] items { get; set; }
            public Snapshot snapshot { get; set; }
            /// <summary>
            /// Only a JSON array of strings fits this field; other token shapes fail
            /// deserialization.
            /// </summary>
            public string[] custom_defined { get; set; }
            public Buyer buyer { get; set; }
            /// <summary>
            /// Base and Shipping share the same address fields, and Shipping adds name, email and
            /// phone.
            /// </summary>
            public Base base_address { get; set; }
            public Shipping shipping { get; set; }
        }

        /// <summary>
        /// One line item; quantity and every price are strings, so any arithmetic needs them parsed
        /// first.
        /// </summary>
        public class Items
        {
            public string itemno { get; set; }
            public string goods_id { get; set; }
            public string goods_name { get; set; }
            public string goods_codeno { get; set; }
            public string goods_image { get; set; }
            public string goods_steelyard_code { get; set; }
            public string cost_price { get; set; }
            public string price { get; set; }
            public string sku_id { get; set; }
            public string sku_original_id { get; set; }
            public string spec_key { get; set; }
            public string sku { get; set; }
            public string spec_mode { get; set; }
            public string quantity { get; set; }
            public string item_price { get; set; }
            public string real_price { get; set; }
            public string real_payable_amount { get; set; }
            public string create_time { get; set; }
            public string stock_nums { get; set; }
            public string discount_detail { get; set; }
            public string is_refund { get; set; }
            public string gift_type { get; set; }
            public string old_goods_codeno { get; set; }
            public string is_affect_stock { get; set; }
            public string product_weight { get; set; }
            public string refund_money { get; set; }
            public string is_bookable { get; set; }
            public string release_time { get; set; }
            /// <summary>
            /// Separate field from goods_steelyard_code; the leading underscore is part of the JSON
            /// key it binds to.
            /// </summary>
            public string _goods_steelyard_code { get; set; }
            public string gift { get; set; }
            public string goods { get; set; }
        }

        /// <summary>
        /// Each snapshot entry is held as a single string.
        /// </summary>
        public class Snapshot
        {
            public string Payment2 { get; set; }
            public string Shipping { get; set; }
            public string PaymentMixed { get; set; }
            public string Payment { get; set; }
        }

        /// <summary>
        /// Buyer identity sent with the order; its email is a separate field from Datum.email.
        /// </summary>
        public class Buyer
        {
            public string firstname { get; set; }
            public string lastname { get; set; }
            public string email { get; set; }
            public string phone { get; set; }
            public string id { get; set; }
            public string codeno { get; set; }
        }

        /// <summary>
        /// Address without contact details, bound from base_address in Datum.
        /// </summary>
        public class Base
        {
            public string country_code { get; set; }
            public string country_name { get; set; }
            public string province_code { get; set; }
            public string province_name { get; set; }
            public string city_code { get; set; }
            public string city_name { get; set; }
            public string county_code { get; set; }
            public string county_name { get; set; }
            public string zipcode { get; set; }
            public string company { get; set; }
            public string address_detail { get; set; }
            public string tax_no { get; set; }
        }

        /// <summary>
        /// Delivery contact and address; its address fields mirror Base one for one.
        /// </summary>
        public class Shipping
        {
            public string firstname { get; set; }
            public string lastname { get; set; }
            public string email { get; set; }
            public string phone { get; set; }
            public string country_code { get; set; }
            public string country_name { get; set; }
            public string province_code { get; set; }
            public string province_name { get; set; }
            public string city_code { get; set; }
            public string city_name { get; set; }
            public string county_code { get; set; }
            public string county_name { get; set; }
            public string zipcode { get; set; }
            public string company { get; set; }
            public string address_detail { get; set; }
            public string tax_no { get; set; }
        }
    }
}
