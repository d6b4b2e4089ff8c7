/*
 * Deserialization target for a paged order query. The error fields come from ErrorBase, data holds
 * the page, and each order carries its shipping address. Property names match the reply's JSON
 * keys, so renaming a property breaks the mapping unless a JSON name is given.
 */
namespace Ms.Lazada.Sdk.Model.IMResponse {
    /// <summary>
    /// One page of orders: count is the number on this page, orders holds them. Amounts and times
    /// stay text as they come.
    /// </summary>
    public class GetOrdersResponse:Ms.Lazada.Model.Response.ErrorBase {
        public Data data { get; set; }

        public class Data {
            public int count { get; set; }

            public int countTotal { get; set; }

            public Order[] orders { get; set; }
        }

        public class Order {
            public string order_id { get; set; }
            public string order_number { get; set; }
            public string created_at { get; set; }
            public string updated_at { get; set; }
            public string price { get; set; }
            public string shipping_fee { get; set; }
            public string voucher { get; set; }
            public string voucher_platform { get; set; }
            public string voucher_seller { get; set; }
            public string payment_method { get; set; }
            public string remarks { get; set; }
            public string delivery_info { get; set; }
            public string gift_message { get; set; }
            /// <summary>
            /// An array, so one order can carry several statuses at once.
            /// </summary>
            public string[] statuses { get; set; }
            /// <summary>
            /// Stays null when the reply has no address_shipping object.
            /// </summary>
            public Address address_shipping { get; set; }
        }

        public class Address {
            /// <summary>
            /// The name arrives in two parts; a full name has to be joined from first_name and
            /// last_name.
            /// </summary>
            public string first_name { get; set; }
            public string last_name { get; set; }
            public string phone { get; set; }
            public string phone2 { get; set; }
            /// <summary>
            /// The address arrives as five separate lines; any line missing from the reply stays
            /// null.
            /// </summary>
            public string address1 { get; set; }
            public string address2 { get; set; }
            public string address3 { get; set; }
            public string address4 { get; set; }
            public string address5 { get; set; }
            public string city { get; set; }
            public string post_code { get; set; }
            public string country { get; set; }
        }
    }
}
