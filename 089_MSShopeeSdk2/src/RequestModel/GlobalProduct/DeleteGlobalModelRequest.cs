/*
 * Names one model of one global item to delete; both ids are longs.
 */
namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class DeleteGlobalModelRequest
    {
        public long global_item_id { get; set; }
        public long global_model_id { get; set; }
    }
}
