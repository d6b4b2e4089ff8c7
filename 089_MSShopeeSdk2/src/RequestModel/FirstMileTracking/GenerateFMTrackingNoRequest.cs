/*
 * Asks for a uint quantity of first-mile tracking numbers for a declare date, along with the
 * seller's address and contact details.
 */
using Newtonsoft.Json;
using JsonConverter = MS.Shopee.Sdk2.Converter.DateTimeJsonConverter;

namespace MS.Shopee.Sdk2.RequestModel.FirstMileTracking
{
    using System;
    public class GenerateFMTrackingNoRequest
    {
        /// <summary>
        /// The attribute binds to Newtonsoft's JsonConverterAttribute, while typeof(JsonConverter)
        /// names the alias above, DateTimeJsonConverter. That converter, not Newtonsoft's default
        /// date handling, writes declare_date.
        /// </summary>
        [JsonConverter(typeof(JsonConverter))]
        public DateTime declare_date { get; set; }
        public uint quantity { get; set; }
        public SellerInfo seller_info { get; set; }

        public class SellerInfo
        {
            public string address { get; set; }
            public string name { get; set; }
            public string zipcode { get; set; }
            public string phone { get; set; }
            public string region { get; set; }
        }
    }
}
