/*
 * Lists the item ids to boost in one request.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.Discount
{
    public class BoostItemRequest
    {
        public List<long> item_id_list { get; set; }
    }
}
