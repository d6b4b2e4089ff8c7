/*
 * Result of deleting a global model: its id plus failures, each naming the shop, item and model
 * where the deletion failed.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    public class DeleteGlobalModelResponseModel
    {
        public long global_model_id { get; set; }
        public List<Failures> failures { get; set; }
    }

    public class Failures
    {
        public int shop_id { get; set; }
        public long item_id { get; set; }
        public long model_id { get; set; }
    }
}
