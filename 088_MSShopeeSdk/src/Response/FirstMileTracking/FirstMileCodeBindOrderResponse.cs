/*
 * Outcome of binding orders to an fm_tn: an overall success flag, the fm_tn that was bound, and
 * per-order failures, each naming the order and an English reason.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk.Response.FirstMileTracking
{
    public class FirstMileCodeBindOrderResponse : BaseResponseDto
    {
        public bool success { get; set; }
        /// <summary>
        /// 绑定的 fm_tn
        /// </summary>
        public string fm_tn { get; set; }
        public List<FailOrder> fail_list { get; set; }

        public class FailOrder
        {
            /// <summary>
            /// 未能成功绑定包裹的kerrypos订单号
            /// </summary>
            public string ordersn { get; set; }
            public string forder_id { get; set; }

            /// <summary>
            /// 绑定失败的原因，英文
            /// </summary>
            public string reason { get; set; }
        }
    }
}
