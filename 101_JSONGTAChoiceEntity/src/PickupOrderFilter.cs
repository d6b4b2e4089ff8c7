/*
 * Carries the conditions of a pickup order query: status text, order number, shop and an optional
 * start time.
 */
using System;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 揽收单查询条件
    /// </summary>
    public class PickupOrderFilter
    {
        public string StatusDesc { get; set; }

        public string PickupOrderNumber { get; set; }

        /// <summary>
        /// 0 表示账号下的全部店铺
        /// </summary>
        public long ShopId { get; set; }

        public DateTime? StartDatetime { get; set; }
    }
}
