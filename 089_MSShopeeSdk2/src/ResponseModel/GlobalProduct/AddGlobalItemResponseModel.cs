/*
 * Response carrying the id of the global item that was created.
 */
namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    using MS.Shopee.Sdk2.RequestModel.GlobalProduct;


    public class AddGlobalItemResponseModel
    {
        public long global_item_id { get; set; }
    }
}
