/*
 * Filter options for pulling orders: ids, page size, a since_id cursor, created, updated and
 * processed time windows, status filters and the fields to return.
 */
using Newtonsoft.Json;
using System;

namespace MS.Shopify.Sdk.Request
{
    public class PullOrderRequestModel
    {
        public string[] ids { get; set; }
        public int limit { get; set; }
        public string since_id { get; set; }
        /// <summary>
        /// Nullable dates let an unset bound stay null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? created_at_max { get; set; }
        public DateTime? created_at_min { get; set; }
        public DateTime? updated_at_max { get; set; }
        public DateTime? updated_at_min { get; set; }
        public DateTime? processed_at_min { get; set; }
        public DateTime? processed_at_max { get; set; }
        public string status { get; set; }
        public string financial_status { get; set; }
        public string fulfillment_status { get; set; }
        public string fields { get; set; }
    }
}
