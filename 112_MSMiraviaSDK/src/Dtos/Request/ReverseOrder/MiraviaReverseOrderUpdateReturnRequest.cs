/*
 * Answers a return for selected items of one reverse order, sending the chosen action and, for a
 * rejection, a reason id and comment, plus optional image evidence.
 */
using System;

namespace MS.Miravia.SDK.Dtos.Request.ReverseOrder
{
    public class MiraviaReverseOrderUpdateReturnRequest
    {
        /// <summary>
        /// 反向单号
        /// </summary>
        public long reverse_order_id { get; set; }

        /// <summary>
        /// 反向单明细id集合
        /// </summary>
        public string[] reverse_order_item_ids { get; set; }

        /// <summary>
        /// 操作类型:APPROVE：同意；DISAPPROVE：拒绝，传字符串，严格区分大小写
        /// </summary>
        public string action { get; set; }

        /// <summary>
        /// Images attached to the decision; the array can stay null.
        /// </summary>
        public MiraviaReverseOrderUpdateReturnImageInfo[] image_infos { get; set; }

        /// <summary>
        /// 原因代码,入参为拒绝时必填
        /// </summary>
        public Nullable<long> reason_id { get; set; }

        /// <summary>
        /// 拒绝原因描述,入参为拒绝时必填
        /// </summary>
        public string comment { get; set; }

        /// <summary>
        /// 渠道编码
        /// </summary>
        public string channel { get; set; }

        /// <summary>
        /// 渠道卖家id
        /// </summary>
        public long channel_seller_id { get; set; }
    }

    /// <summary>
    /// Element type of image_infos; both fields are plain strings with no checks.
    /// </summary>
    public class MiraviaReverseOrderUpdateReturnImageInfo
    {
        public string name { get; set; }
        public string url { get; set; }
    }
}
