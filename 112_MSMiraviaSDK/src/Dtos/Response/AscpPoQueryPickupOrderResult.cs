/*
 * Holds the reply to querying one pickup order: a result with success and error fields and a
 * single data object rather than an array. The data pairs estimated and actual figures (weight,
 * volume, fee, box count) and adds contact and driver details, car data, status text, cancel and
 * failure reasons, and the linked order and warehouse-entry number lists.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class AscpPoQueryPickupOrderResult
    {
        public Aliexpress_Ascp_Po_Querypickuporder_Result result { get; set; }
        public class Aliexpress_Ascp_Po_Querypickuporder_Result
        {
            public string error_msg { get; set; }
            public Aliexpress_Ascp_Po_Querypickuporder_Data data { get; set; }
            public bool success { get; set; }
            public string error_code { get; set; }
        }
        public class Aliexpress_Ascp_Po_Querypickuporder_Data
        {
            /// <summary>
            /// Estimated and actual values sit in parallel pairs; weight, volume and fee are long,
            /// while both box counts are int.
            /// </summary>
            public long estimated_volume { get; set; }
            public string contact_phone { get; set; }
            public string pickup_failed_reason { get; set; }
            /// <summary>
            /// The times in this object are strings, not the long values the page query uses, so
            /// they need parsing before any comparison.
            /// </summary>
            public string actual_received_time { get; set; }
            public long estimated_fee { get; set; }
            public long car_type { get; set; }
            public long shipping_method { get; set; }
            public int estimated_box_number { get; set; }
            /// <summary>
            /// 联系地址
            /// 
            /// </summary>
            public string contact_address { get; set; }

            public string actual_pickup_time { get; set; }
            public string store_code { get; set; }
            public string contact_name { get; set; }
            public string pre_arrive_time { get; set; }
            /// <summary>
            /// order_no_list and whc_order_no_list are separate arrays with no initializer, so
            /// either one stays null when the reply leaves it out.
            /// </summary>
            public string[] order_no_list { get; set; }
            public string status_desc { get; set; }
            public long actual_fee { get; set; }
            public string pickup_order_number { get; set; }
            public int actual_box_number { get; set; }
            public string estimated_pickup_time { get; set; }
            public string driver_phone { get; set; }
            public string contact_area { get; set; }
            public string driver_name { get; set; }
            public long actual_weight { get; set; }
            public string cancel_reason { get; set; }
            public string car_no { get; set; }
            public string[] whc_order_no_list { get; set; }
            public long estimated_weight { get; set; }
            public long actual_volume { get; set; }
            public long goods_type { get; set; }
        }
    }
}
