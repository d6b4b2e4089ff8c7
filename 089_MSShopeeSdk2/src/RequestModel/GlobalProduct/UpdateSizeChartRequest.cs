/*
 * Pairs a global item id with its size chart string.
 */
namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class UpdateSizeChartRequest
    {
        public long global_item_id { get; set; }
        public string size_chart { get; set; }
    }
}
