/*
 * Adds GlobalModel entries to the global item named by global_item_id.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class AddGlobalModelRequestModel
    {
        public long global_item_id { get; set; }
        public List<GlobalModel> global_model { get; set; }
    }
}
