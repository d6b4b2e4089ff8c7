/*
 * Pairs a shop item id with its size chart string.
 */
namespace MS.Shopee.Sdk2.RequestModel.Product
{
    public class UpdateSizeChartRequest
    {
        public long item_id { get; set; }
        public string size_chart { get; set; }
    }
}
