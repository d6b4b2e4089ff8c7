/*
 * Summary fields of one order.
 */
using System;
using MS.Wish.V3.Model.Enum;
using Newtonsoft.Json;

namespace MS.Wish.V3.Model.Response.Orders.Infos
{
    public class OrderInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// An absent or null state reads as null. Text that is not one of OrderStatesEnum's names
        /// makes Json.NET throw.
        /// </summary>
        [JsonProperty("state")]
        public OrderStatesEnum? State { get; set; }

        /// <summary>
        /// Both times are nullable, so an absent time reads as null rather than DateTime.MinValue.
        /// </summary>
        [JsonProperty("released_at")]
        public DateTime? ReleasedAt { get; set; }

        [JsonProperty("updated_at")]
        public DateTime? UpdatedAt { get; set; }
    }
}
