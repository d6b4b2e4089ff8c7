namespace Ms.TikTok.Sdk.Standard.Model.Response
{
    using Enum;
    using Newtonsoft.Json;
    
    /// <summary>
    /// One page of the order list. When More is true, pass NextCursor on the next request to get
    /// the next page; stop when More is false. Total counts all matching orders, not just those on
    /// this page, and OrderList is null when the field is absent.
    /// </summary>
    public class GetOrderListResponse
    {
        #region public - properties
        /// <summary>
        /// more = true, indicates that there is more data. More = false, indicates this is the last page.
        /// </summary>
        [JsonProperty("more")]
        public bool More { get; set; }
        
        /// <summary>
        /// Cursor token that is used to return more data. This value can be used to retrieve data. Cursor-based pagination, used to retrieve data. Cursor-based pagination is a technique for dividing paginated content into chunks using a pointer or "cursor." The way this works is by defining a cursor (which acts as the pointer's current location, usually so many rows ahead or behind) and a limited set of records to return at that cursor. The API response will include the next cursor needed to retrieve the next set of records and their associated cursor, in addition to returning the set of records for the original cursor. Moving cursors one at a time allows you to page through all the relevant records in any given table.
        /// </summary>
        [JsonProperty("next_cursor")]
        public string NextCursor { get; set; }
        
        /// <summary>
        /// Total number of orders.
        /// </summary>
        [JsonProperty("total")]
        public int Total { get; set; }
        
        /// <summary>
        /// List of orders.
        /// </summary>
        [JsonProperty("order_list")]
        public OrderInfo[] OrderList { get; set; }
        #endregion
    }

    /// <summary>
    /// Short order entry from the list; fetch the full detail by OrderId. UpdateTime is Unix
    /// seconds and reads as 0 when absent.
    /// </summary>
    public class OrderInfo
    {
        #region public - properties
        /// <summary>
        /// Order ID. For other order related APIs please use order_id.
        /// </summary>
        [JsonProperty("order_id")]
        public string OrderId { get; set; }
        
        /// <summary>
        /// Order status.
        /// </summary>
        [JsonProperty("order_status")]
        public OrderStatusEnum OrderStatus { get; set; }
        
        /// <summary>
        /// Order update time. Unix timestamp, in seconds.
        /// </summary>
        [JsonProperty("update_time")]
        public long UpdateTime { get; set; }
        #endregion
    }
}
