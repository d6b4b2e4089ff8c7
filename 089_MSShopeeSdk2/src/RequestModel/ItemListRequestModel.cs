/*
 * Pages items by int offset, with optional update time bounds and a status filter.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel
{
    public class ItemListRequestModel
    {
        public int offset { get; set; }
        public int page_size { get; set; }
        /// <summary>
        /// A new instance starts with these four statuses; assigning a new list replaces them, and
        /// Add appends to them.
        /// </summary>
        public List<string> item_status { get; set; } = new List<string>() { "NORMAL", "DELETED", "UNLIST", "BANNED" };
        public long? update_time_from { get; set; }
        public long? update_time_to { get; set; }
    }
}
