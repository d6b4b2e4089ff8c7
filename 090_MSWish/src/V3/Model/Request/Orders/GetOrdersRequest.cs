/*
 * Filter for order queries: page size, released and updated time windows, order type, sort key and
 * order states. GetOrders sends it as GET data, and BulkGet sends it through its BulkGetRequest
 * subclass.
 */
using System;
using MS.Wish.Common.Converters;
using MS.Wish.V3.Model.Enum;
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Request.Orders
{
    public class GetOrdersRequest
    {
        [JsonProperty("limit")]
        public int Limit { get; set; }

        [JsonProperty("released_at_max")]
        public DateTime? ReleasedatMax { get; set; }

        [JsonProperty("released_at_min")]
        public DateTime? ReleasedatMin { get; set; }

        [JsonProperty("order_type")]
        public OrderTypeEnum? OrderType { get; set; }

        /// <summary>
        /// Expects one of the SortbyConstant strings, for example released_at.desc.
        /// </summary>
        [JsonProperty("sort_by")]
        public string Sortby { get; set; }

        /// <summary>
        /// The states array is written through ArrayConverter&lt;OrderStatesEnum&gt; rather than
        /// the default JSON array handling.
        /// </summary>
        [JsonProperty("states")]
        [JsonConverter(typeof(ArrayConverter<OrderStatesEnum>))]
        public OrderStatesEnum[] States { get; set; }

        [JsonProperty("updated_at_max")]
        public DateTime? UpdatedatMax { get; set; }

        [JsonProperty("updated_at_min")]
        public DateTime? UpdatedatMin { get; set; }
    }
}
