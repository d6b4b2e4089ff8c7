/*
 * Maps item ids to global item ids; each Item_id_map entry pairs one item_id with its
 * global_item_id.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    public class GetGlobalItemIdResponseModel
    {
        public List<Item_id_map> item_id_map { get; set; }
    }
    public class Item_id_map
    {
        public long item_id { get; set; }
        public long global_item_id { get; set; }
    }    
}
