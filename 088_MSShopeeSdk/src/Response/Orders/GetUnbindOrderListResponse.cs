using System.Collections.Generic;

namespace MS.Shopee.Sdk.Response.Orders
{
    /// <summary>
    /// One page of orders not yet tied to a first-mile tracking number; page on while more is true.
    /// </summary>
    public class GetUnbindOrderListResponse : BaseResponseDto
    {
        public bool more { get; set; }
        public List<OrderInfo> orders { get; set; }

        public class OrderInfo
        {
            public string ordersn { get; set; }

            /// <summary>
            /// 订单当前履约物流状态 PENDING：待确认 RTS：待发货 CANCELLED：取消状态 SHIPPED：已发货 TO_RETURN 待退回  RETURNING：退回中 RETURNED：退回成功
            /// </summary>
            public string logistic_status { get; set; }

            /// <summary>
            /// 订单绑定的fm_tn，没有的话则返回空字符串
            /// </summary>
            public string forder_id { get; set; }
        }
    }
}
