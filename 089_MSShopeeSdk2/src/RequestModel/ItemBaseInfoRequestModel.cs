/*
 * Request body holding a single int named item_id_list.
 */
using MS.Shopee.Sdk2.ResponseModel;

namespace MS.Shopee.Sdk2.RequestModel
{
    public class ItemBaseInfoRequestModel
    {
        public int item_id_list { get; set; }
    }
}
