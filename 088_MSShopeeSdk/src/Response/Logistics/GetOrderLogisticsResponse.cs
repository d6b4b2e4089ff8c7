using System;

namespace MS.Shopee.Sdk.Response.Logistics
{
    /// <summary>
    /// Shipping detail of one order, covering addresses, carriers and channel codes.
    /// </summary>
    public class GetOrderLogisticsResponse : BaseResponseDto
    {
        /// <summary>
        /// Object
        /// </summary>
        public Logistics logistics { set; get; }

        /// <summary>
        /// Carrier and routing data for the order. first_mile_name and last_mile_name name the
        /// operators of the two legs, and shipping_carrier is the channel name.
        /// </summary>
        public class Logistics
        {
            /// <summary>
            /// Recipient address
            /// </summary>
            public Recipient_Address recipient_address { set; get; }

            /// <summary>
            /// Lane code
            /// </summary>
            public string lane_code { get; set; }

            /// <summary>
            /// Zone of d2c recipient address
            /// </summary>
            public string zone { get; set; }

            /// <summary>
            /// When tax is enable, tax calculation will be based on this field. If this field return false, it means no-item tax applicable, hence the tax amount calculated will be 0.
            /// </summary>
            public bool goods_to_declare { get; set; }

            /// <summary>
            /// Logistics Operator of First Mile
            /// </summary>
            public string first_mile_name { get; set; }
            /// <summary>
            /// Service code is used to indicate the type of service that applied to the order
            /// </summary>
            public string service_code { get; set; }

            /// <summary>
            /// Shop's warehouse address
            /// </summary>
            public string warehouse_address { set; get; }
            /// <summary>
            /// logistic name, shopee express ,etc
            /// </summary>
            public string shipping_carrier { set; get; }

            /// <summary>
            /// Logistics Operator of Last Mile
            /// </summary>
            public string last_mile_name { get; set; }

            /// <summary>
            /// cod or not
            /// </summary>
            public bool cod { set; get; }

            /// <summary>
            /// shopee tracking_no
            /// </summary>
            public string tracking_no { set; get; }

            /// <summary>
            /// warehouse unique number
            /// </summary>
            public string warehouse_id { set; get; }
            /// <summary>
            /// unsigned integer, each logistic channel corresponds to a logistic channel code, such as: 80007, 90009, 90007, 90002, 80003, 80009, 50017, 90010, 90012, 800017, 90053, 10012, 81004, 90057, 90018, 90020
            /// </summary>
            public int logistic_id { get; set; }

        }
        /// <summary>
        /// Buyer's address. full_address is the complete line, and the other fields are its parts.
        /// </summary>
        public class Recipient_Address
        {
            /// <summary>
            /// Town
            /// </summary>
            public string town { set; get; }
            /// <summary>
            /// City
            /// </summary>
            public string city { set; get; }
            /// <summary>
            /// Name
            /// </summary>
            public string name { set; get; }
            /// <summary>
            /// district. 区/县
            /// </summary>
            public string district { set; get; }
            /// <summary>
            /// Country
            /// </summary>
            public string country { set; get; }
            /// <summary>
            /// Zipcode
            /// </summary>
            public string zipcode { set; get; }
            /// <summary>
            /// Address detail
            /// </summary>
            public string full_address { set; get; }
            /// <summary>
            /// Phone
            /// </summary>
            public string phone { set; get; }
            /// <summary>
            /// State
            /// </summary>
            public string state { set; get; }


        }


    }
}
