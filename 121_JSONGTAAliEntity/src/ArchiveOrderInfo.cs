/*
 * Holds the summary fields of one archived order: buyer, country, currency, amount paid, tracking
 * number, times, and the year it is filed under.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A summary row of an archived order.
    /// </summary>
    public class ArchiveOrderInfo
    {
        public string BuyerName { get; set; }

        /// <summary>
        /// Null until it is set, because no empty list is made here.
        /// </summary>
        public List<long> ChildIds { get; set; }

        public string CountryCode { get; set; }

        public DateTime CreateTime { get; set; }

        public string CurrencyCode { get; set; }

        /// <summary>
        /// Left out of JSON, so after a JSON read it is null until it is set.
        /// </summary>
        [JsonIgnore]
        public OnlineShop CurrentShop { get; set; }

        public bool IsFile { get; set; }

        public bool MergeFlag { get; set; }

        public DateTime OrderBeginDate { get; set; }

        public long OrderId { get; set; }

        public DateTime? OrderPayTime { get; set; }

        public double PayAmount { get; set; }

        public string TrackingNumber { get; set; }

        public int Year { get; set; }
    }
}
