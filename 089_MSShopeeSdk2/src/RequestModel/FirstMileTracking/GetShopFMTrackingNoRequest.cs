/*
 * Pages a shop's first-mile tracking numbers by cursor between from_date and to_date.
 */
using Newtonsoft.Json;
using JsonConverter = MS.Shopee.Sdk2.Converter.DateTimeJsonConverter;

namespace MS.Shopee.Sdk2.RequestModel.FirstMileTracking
{
    using System;

    public class GetShopFMTrackingNoRequest : CursorRequest
    {
        [JsonConverter(typeof(JsonConverter))]
        public DateTime from_date { get; set; }

        /// <summary>
        /// Like from_date, this date is written through the aliased DateTimeJsonConverter.
        /// </summary>
        [JsonConverter(typeof(JsonConverter))]
        public DateTime to_date { get; set; }
    }
}
