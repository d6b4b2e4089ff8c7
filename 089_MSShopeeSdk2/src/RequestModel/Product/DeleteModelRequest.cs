/*
 * Names one model of one item to delete; both ids are longs.
 */
namespace MS.Shopee.Sdk2.RequestModel.Product
{
    public class DeleteModelRequest
    {
        public long item_id { get; set; }
        public long model_id { get; set; }
    }
}
