using MS.Miravia.SDK.Dtos.Response.Order;

namespace MS.Miravia.SDK.Dtos.Response.ReverseOrder
{
    /// <summary>
    /// 更新退货
    /// </summary>
    public class MiraviaReverseOrderUpdateReturnResult : MiraviaOrderResultBase<MiraviaReverseOrderUpdateReturnInfo>
    {
    }

    /// <summary>
    /// Payload type for MiraviaOrderResultBase, which nests it as result.data.
    /// </summary>
    public class MiraviaReverseOrderUpdateReturnInfo
    {
        /// <summary>
        /// 退换货单ID
        /// </summary>
        public long reverse_order_id { get; set; }
        /// <summary>
        /// 修改退换货原因
        /// </summary>
        public MiraviaReverseOrderUpdateReturnReasonInfo[] reason_infos { get; set; }

        /// <summary>
        /// 修改参数
        /// </summary>
        public MiraviaReverseOrderUpdateReturnLine[] reverse_order_line_dos { get; set; }


    }
    /// <summary>
    /// Reason entry for an updated return.
    /// </summary>
    public class MiraviaReverseOrderUpdateReturnReasonInfo
    {
        /// <summary>
        /// 原因名字
        /// </summary>
        public string reason_name { get; set; }
        /// <summary>
        /// 原因ID
        /// </summary>
        public long reason_id { get; set; }
    }
    /// <summary>
    /// Ids are non-nullable longs, so absent ids read as 0.
    /// </summary>
    public class MiraviaReverseOrderUpdateReturnLine
    {
        /// <summary>
        /// 订单ID
        /// </summary>
        public long order_id { get; set; }
        /// <summary>
        /// 订单行ID
        /// </summary>
        public long order_line_id { get; set; }
        /// <summary>
        /// 退换货单ID
        /// </summary>
        public long reverse_order_id { get; set; }
        /// <summary>
        /// 退换货单订单行ID
        /// </summary>
        public long reverse_order_line_id { get; set; }
        /// <summary>
        /// 用户备注（补充说明）
        /// </summary>
        public string apply_reason { get; set; }
        /// <summary>
        /// 3.4新增退款金额
        /// </summary>
        public decimal refund_amount { get; set; }
    }
}
