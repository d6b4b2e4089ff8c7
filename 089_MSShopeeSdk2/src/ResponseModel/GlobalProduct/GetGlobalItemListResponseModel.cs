/*
 * One page of global items, each given as its id and update_time. total_count, has_next_page and a
 * string offset describe paging through the full list.
 */
namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    using MS.Shopee.Sdk2.RequestModel;
    using MS.Shopee.Sdk2.RequestModel.GlobalProduct;
    using System.Collections.Generic;

    public class GetGlobalItemListResponseModel
    {
        public List<Global_item_list> global_item_list { get; set; }
        public int total_count { get; set; }
        public bool has_next_page { get; set; }
        public string offset { get; set; }
    }

    public class Global_item_list
    {
        public long global_item_id { get; set; }
        public int update_time { get; set; }
    }
}
