/*
 * Voucher list response in which every field is a string, including success, total and page_size,
 * so callers compare or parse text. Errors use error_code and error_msg like ResponseBase, though
 * the class derives from ErrorBase directly.
 */
using Ms.Lazada.Model.Response;

namespace Ms.Lazada.Sdk.Model.IMResponse
{
    public class SellerVoucherListResponse : ErrorBase
    {
        public string error_msg { get; set; }

        public Data data { get; set; }

        /// <summary>
        /// A string, unlike the bool success of the other responses, so a check must compare text
        /// rather than test a flag.
        /// </summary>
        public string success { get; set; }

        public string error_code { get; set; }

        public class Data
        {
            public Data_List[] data_list { get; set; }

            public string total { get; set; }

            public string current { get; set; }

            public string page_size { get; set; }
        }

        /// <summary>
        /// Amounts, percentages, times and counts all arrive as strings, for example
        /// offering_money_value_off and period_start_time.
        /// </summary>
        public class Data_List
        {
            public string period_end_time { get; set; }

            public string max_discount_offering_money_value { get; set; }

            public string criteria_over_money { get; set; }

            public string apply { get; set; }

            public string voucher_name { get; set; }

            public string voucher_code { get; set; }

            public string offering_money_value_off { get; set; }

            public string order_used_budget { get; set; }

            public string offering_percentage_discount_off { get; set; }

            public string period_start_time { get; set; }

            public string display_area { get; set; }

            public string voucher_type { get; set; }

            public string limit { get; set; }

            public string collect_start { get; set; }

            public string voucher_discount_type { get; set; }

            public string currency { get; set; }

            public string id { get; set; }

            public string issued { get; set; }

            public string status { get; set; }
        }
    }
}
