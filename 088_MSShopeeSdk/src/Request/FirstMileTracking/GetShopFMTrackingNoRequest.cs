/*
 * Paged query for a shop's first-mile tracking numbers within a date range; paging comes from
 * PageRequest and both dates go through DateTimeJsonConverter.
 */
using MS.Shopee.Sdk.Converter;
using Newtonsoft.Json;
using System;

namespace MS.Shopee.Sdk.Request.FirstMileTracking
{
    public class GetShopFMTrackingNoRequest : PageRequest
    {
        /// <summary>
        /// 发件开始时间
        /// </summary>
        [JsonConverter(typeof(DateTimeJsonConverter))]
        public DateTime from_date { get; set; }

        /// <summary>
        /// 发件结束时间
        /// </summary>
        [JsonConverter(typeof(DateTimeJsonConverter))]
        public DateTime to_date { get; set; }
    }
}
