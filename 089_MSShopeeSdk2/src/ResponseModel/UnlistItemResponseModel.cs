/*
 * Models a bulk unlist or relist result: one list of failed items with reasons and one of items
 * with their resulting flag.
 */
using System.Collections.Generic;
namespace MS.Shopee.Sdk2.ResponseModel
{
    public class UnlistItemResponseModel
    {
        public List<Failurelist> failure_list { get; set; }
        public List<Successlist> success_list { get; set; }
    }
    public class Failurelist
    {
        public long item_id { get; set; }  // 商品ID
        public string failed_reason { get; set; }  // 失败原因
    }
    public class Successlist
    {
        public long item_id { get; set; }  // 商品ID
        /// <summary>
        /// A plain bool: false can mean relisted, and an absent value also reads as false.
        /// </summary>
        public bool unlist { get; set; }  // 商品列表状态:true / false
    }
}
