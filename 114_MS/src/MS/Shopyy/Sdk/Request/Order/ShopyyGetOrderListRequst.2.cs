/*
 * Describes the shape of an order-list payload as plain settable properties with no behaviour: an
 * integer code and status, a count, time fields and an array of orders. Each order (Datum) nests
 * its line items, deliveries, buyer and addresses using the sibling nested classes User, Item,
 * Delivery and Address. Nearly every scalar is a string, including amounts, quantities and
 * timestamps, so callers parse values themselves. Members typed object hold whatever value arrives
 * and need a type check before use.
 */
namespace MS.Shopyy.Sdk.Request.Order
{
   public class ShopyyGetOrderListRequst
    {
        public int code { get; set; }
        public int status { get; set; }
        /// <summary>
        /// Unlike code and status, this count is text, so convert it before comparing it with
        /// data.Length.
        /// </summary>
        public string count { get; set; }
        /// <summary>
        /// Left null until assigned, so check it before iterating.
        /// </summary>
        public Datum[] data { get; set; }
        /// <summary>
        /// Both are kept as raw text, with no conversion to a date or zone offset here.
        /// </summary>
        public string time { get; set; }
        public string time_zone { get; set; }
        /// <summary>
        /// One order: identifiers, status strings, cost breakdown, timestamps and its nested
        /// collections.
        /// </summary>
        public class Datum
        {
            public string id { get; set; }
            public string itemno { get; set; }
            public object outer_itemno { get; set; }
            public string store_id { get; set; }
            public string user_id { get; set; }
            public object user_name { get; set; }
            /// <summary>
            /// Order, payment and shipping states are separate status strings with no enum mapping
            /// in this class.
            /// </summary>
            public string order_status { get; set; }
            public string payment_status { get; set; }
            public string shipping_status { get; set; }
            public object account_descript { get; set; }
            public object system_descript { get; set; }
            public object admin_descript { get; set; }
            public string total_weight { get; set; }
            public string currency_rate { get; set; }
            public string shipping_id { get; set; }
            public string shipping_method { get; set; }
            public string shipping_corp_id { get; set; }
            public string payment_id { get; set; }
            public string payment_method { get; set; }
            public string currency_code { get; set; }
            /// <summary>
            /// The cost parts and total_amount are all strings, alongside currency_code and
            /// currency_rate. Parse them before any arithmetic, since no totals are computed here.
            /// </summary>
            public string cost_product { get; set; }
            public string cost_shipping { get; set; }
            public string cost_payment { get; set; }
            public string cost_insurance { get; set; }
            public string cost_offer { get; set; }
            public string total_amount { get; set; }
            public string country_id { get; set; }
            public string ip { get; set; }
            public string remark { get; set; }
            public string marked { get; set; }
            public string edit_marked { get; set; }
            public string create_time { get; set; }
            public string pay_time { get; set; }
            public string act_time { get; set; }
            public string source_device { get; set; }
            public string source { get; set; }
            public string utm_source { get; set; }
            public string utm_medium { get; set; }
            public string cancel_time { get; set; }
            public string helper_step { get; set; }
            public object latest_error_reason { get; set; }
            /// <summary>
            /// Flag held as a string rather than a bool, so compare its text.
            /// </summary>
            public string is_cod { get; set; }
            public string shipping_corp_codeno { get; set; }
            /// <summary>
            /// Item, Delivery and Address entries each repeat order_id and store_id, so they can be
            /// matched to an order even outside this nesting.
            /// </summary>
            public Item[] item { get; set; }
            public Delivery[] delivery { get; set; }
            /// <summary>
            /// A single buyer object, while address is an array and billing_address is typed
            /// object.
            /// </summary>
            public User user { get; set; }
            public Address[] address { get; set; }
            public object billing_address { get; set; }
            public object service_name { get; set; }
            public object real_name { get; set; }
        }

        /// <summary>
        /// Buyer account as embedded in an order; its timestamps and counters such as credit and
        /// growth are strings.
        /// </summary>
        public class User
        {
            public string id { get; set; }
            public string base_name { get; set; }
            public string store_id { get; set; }
            public string contact { get; set; }
            public string status { get; set; }
            public string user_group_id { get; set; }
            public string ip { get; set; }
            public string source { get; set; }
            public string country_id { get; set; }
            public string create_time { get; set; }
            public string source_device { get; set; }
            public string is_cart { get; set; }
            public string utm_source { get; set; }
            public string utm_medium { get; set; }
            public string login_time { get; set; }
            public string order_time { get; set; }
            public string pay_time { get; set; }
            public string admin_id { get; set; }
            public string credit { get; set; }
            public string growth { get; set; }
        }

        /// <summary>
        /// One line item; quantity (buy_num) and price are strings, so a line total needs both
        /// parsed first.
        /// </summary>
        public class Item
        {
            public string id { get; set; }
            public string order_id { get; set; }
            public string goods_id { get; set; }
            public string store_id { get; set; }
            public string goods_name { get; set; }
            public string goods_codeno { get; set; }
            public string sku_code { get; set; }
            public string sku_codeno { get; set; }
            public string sku_value { get; set; }
            public string buy_num { get; set; }
            public string price { get; set; }
            public string weight { get; set; }
            public string image { get; set; }
            public string remark { get; set; }
            public string user_id { get; set; }
            public string create_time { get; set; }
        }

        /// <summary>
        /// One shipment, with its delivery_no, carrier id and name, and shipping_cost as a string.
        /// </summary>
        public class Delivery
        {
            public string id { get; set; }
            public string store_id { get; set; }
            public string order_id { get; set; }
            public string user_id { get; set; }
            public string delivery_no { get; set; }
            public string shipping_corp_id { get; set; }
            public string shipping_corp_name { get; set; }
            public string shipping_cost { get; set; }
            public string create_time { get; set; }
            public string delivery_time { get; set; }
            public string remark { get; set; }
        }

        /// <summary>
        /// One order address with an address_type string; the country appears as country_id,
        /// country_code_2, country_code_3 and country_name.
        /// </summary>
        public class Address
        {
            public string id { get; set; }
            public string order_id { get; set; }
            public string store_id { get; set; }
            public string address_type { get; set; }
            public string first_name { get; set; }
            public string last_name { get; set; }
            public string country_id { get; set; }
            public string state { get; set; }
            public string city { get; set; }
            public string address { get; set; }
            public string address_spare { get; set; }
            public string postcode { get; set; }
            public string mobilephone { get; set; }
            public string telephone { get; set; }
            public string email { get; set; }
            public string country_code_2 { get; set; }
            public string country_code_3 { get; set; }
            public string country_name { get; set; }
            public string state_base_name { get; set; }
        }
    }
}
