/*
 * Request for generating first-mile tracking numbers: the expected hand-over date and parcel
 * count, plus the sender's name, address, zipcode, phone and country area. The date is written by
 * the custom DateTimeJsonConverter rather than by Newtonsoft's default date handling.
 */
using MS.Shopee.Sdk.Converter;
using MS.Shopee.Sdk.Enum;
using Newtonsoft.Json;
using System;

namespace MS.Shopee.Sdk.Request.FirstMileTracking
{
    public class GenerateFMTrackingNoRequest
    {
        /// <summary>
        /// 预估的送货日期
        /// </summary>
        [JsonConverter(typeof(DateTimeJsonConverter))]
        public DateTime declare_date { get; set; }

        /// <summary>
        /// 预估的送货包裹数量
        /// </summary>
        public uint quantity { get; set; }

        public SellerInfo seller_info { get; set; }

        /// <summary>
        /// Sender details, nested under seller_info in the serialized request.
        /// </summary>
        public class SellerInfo
        {
            /// <summary>
            /// 寄件人地址详情
            /// </summary>
            public string address { set; get; }

            /// <summary>
            /// 寄件人姓名
            /// </summary>
            public string name { set; get; }

            /// <summary>
            /// 寄件人的邮编号码
            /// </summary>
            public string zipcode { set; get; }

            public CountryEnum area { get; set; }
            /// <summary>
            /// 寄件人的手机号码
            /// </summary>
            public string phone { set; get; }
        }
    }
}
