/*
 * Changes model skus in one global item; each UpdateGlobalModel pairs a model id with a sku
 * string.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class UpdateGlobalModelRequestModel
    {
        public long global_item_id { get; set; }
        public List<UpdateGlobalModel> global_model { get; set; }
    }

    public class UpdateGlobalModel
    {
        public string global_model_sku { get; set; }
        public long global_model_id { get; set; }
    }
}
