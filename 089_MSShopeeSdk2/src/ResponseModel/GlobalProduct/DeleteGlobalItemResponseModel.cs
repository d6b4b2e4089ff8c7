/*
 * Result of deleting a global item: failure_delete_item lists the shop id and item id of each item
 * that could not be deleted.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    public class DeleteGlobalItemResponseModel
    {
        public List<Failure_delete_item> failure_delete_item { get; set; }       
    }

    public class Failure_delete_item
    {
        public int shop_id { get; set; }
        public long item_id { get; set; }
    }
}
