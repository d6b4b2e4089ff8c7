/*
 * Changes model skus within one item; each UpdateModel pairs a model id with a sku.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel
{
    public class UpdateModelRequestModel
    {
        public long item_id { get; set; }
        public List<UpdateModel> model { get; set; }
    }

    public class UpdateModel
    {
        public long model_id { get; set; }
        public string model_sku { get; set; }
    }
}
