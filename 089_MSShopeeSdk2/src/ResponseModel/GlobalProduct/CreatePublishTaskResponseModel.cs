/*
 * Response carrying the id of the created publish task, as a long.
 */
namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    using MS.Shopee.Sdk2.RequestModel.GlobalProduct;


    public class CreatePublishTaskResponseModel
    {
        public long publish_task_id { get; set; }
    }
}
