/*
 * Offset-paged item list; item_status starts as a fixed four-entry array, so a different filter
 * needs a new array.
 */
namespace MS.Shopee.Sdk2.RequestModel.Product
{
    public class GetItemListRequest : OffsetRequest
    {
        public long? update_time_from { get; set; }
        public long? update_time_to { get; set; }
        public string[] item_status { get; set; } = new string[] { "NORMAL", "DELETED", "UNLIST", "BANNED" };
    }
}
