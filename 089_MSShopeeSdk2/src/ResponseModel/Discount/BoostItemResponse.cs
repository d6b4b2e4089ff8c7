/*
 * Outcome of boosting items, split into success_list, which wraps the boosted item ids, and
 * failure_list, which pairs each failed item id with a reason.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.ResponseModel.Discount
{
    public class BoostItemResponse
    {
        public List<Failure_List> failure_list { get; set; }
        public Success_List success_list { get; set; }
        public class Success_List
        {
            public List<long> item_id_list { get; set; }
        }
        public class Failure_List
        {
            public long item_id { get; set; }
            public string failed_reason { get; set; }
        }
    }
}
