/*
 * Pages global items by a string offset. The update_time bounds are nullable longs, so unset ones
 * stay null rather than 0.
 */
namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class GetGlobalItemListRequest
    {
        public string offset { get; set; }
        public int page_size { get; set; }
        public long? update_time_from { get; set; }
        public long? update_time_to { get; set; }
    }
}
